/*
 * Holds the game's global settings as static state that any code can read. Interface settings such
 * as looping, sound and the playlist get their starting values inline. Each gameplay setting comes
 * as a pair: a const default and a mutable static field with the same name minus the prefix.
 * LoadDefaults copies each gameplay default into its field, and until it runs those fields hold
 * C#'s zero values (0, 0f, false). EnemySeeker reads its fields when it is built, so an edit
 * reaches only seekers created afterward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Aria
{
	/// <summary>
	/// Because the class is static, there is one copy of each setting for the whole process and no
	/// instance to pass around.
	/// </summary>
	public static class WorldRules
	{
		#region Game Interface Variables

		/// <summary>
		/// GameMode and the rest of this block are set here and never touched by LoadDefaults, so
		/// resetting the gameplay rules leaves interface choices as they were.
		/// </summary>
		public static int GameMode = 1;
		public static bool Loop = false;
		public static bool Shuffle = false;
		public static bool Sound = true;
		public static int SongIndex = 0;
		/// <summary>
		/// Playlist and PlaylistName sit side by side, but nothing here links them, so they stay in
		/// step only if callers set both.
		/// </summary>
		public static int Playlist = -1;
		public static string PlaylistName = "All Music";
		public static int WaveWalls = 25;
		public static bool MotionBlur = false;
		public static bool NeonEffect = true;
		public static bool HUDOn = true;

		#endregion

		#region Game Rules Variables

		#region Default Values

		#region Bomb

		/// <summary>
		/// The defaults are const, so the compiler copies their values into each place that uses
		/// them; code that needs a value it can change at runtime reads the matching static field
		/// instead.
		/// </summary>
		public const int defaultBombEnemies = 150;
		#endregion

		#region Laser

		/// <summary>
		/// If each hit deals LaserDamage, then 10 against the seeker's life of 20 takes three hits
		/// through EnemySeeker.Damage, because life must drop below zero: 20, 10, 0, then -10.
		/// </summary>
		public const int defaultLaserDamage = 10;
		public const float defaultLaserMass = 1f;
		public const float defaultLaserSpeed = 640f;
		#endregion

		#region Shield

		public const float defaultShieldMaximum = 100f;
		public const float defaultShieldRegeneration = 50f;
		public const float defaultShieldWaitAfterHit = 2.5f;
		#endregion

		#region Ship

		/// <summary>
		/// ShipMaximumVelocity 512 is below the 640 maximum velocity of Mellow, Seeker and Wrecker
		/// and the 960 of Dart.
		/// </summary>
		public const float defaultShipMaximumVelocity = 512f;
		public const float defaultShipSpeed = 4096f;
		public const float defaultShipDrag = 12f;
		public const float defaultShipRadius = 20f;
		public const float defaultShipMass = 32f;
		#endregion

		#region World

		public const int defaultPowerUpScore = 200;
		public const float defaultDeathPointLoss = 0.1f;
		#endregion

		#region Gul

		#region Mellow

		/// <summary>
		/// Each enemy block lists the same core keys (spawn, damage, points, drag, maximum
		/// velocity, acceleration, fade-in, life, radius, mass, collisions, die-on-touch). Some add
		/// type-specific keys such as Synchronized, WaitTime, InitialSpeed or AccelerationTimer. To
		/// follow this pattern, a new key needs a const here, a field below and a line in
		/// LoadDefaults.
		/// </summary>
		public const float defaultMellowSpawn = 1f;
		public const int defaultMellowDamage = 35;
		public const int defaultMellowPointValue = 2;
		public const float defaultMellowDrag = 1.8f;
		public const float defaultMellowMaximumVelocity = 640f;
		public const float defaultMellowAcceleration = 4096f;
		public const float defaultMellowFadeIn = 1f;
		public const int defaultMellowLife = 1;
		public const float defaultMellowRadius = 20f;
		public const float defaultMellowMass = 16f;
		public const bool defaultMellowCollisions = false;
		public const bool defaultMellowSynchronized = false;
		public const bool defaultMellowDieOnTouch = true;

		#endregion

		#region Seeker

		/// <summary>
		/// Traced through EnemySeeker: fade-in 1 sets both the safe timer and the fade timer, so a
		/// new seeker is harmless while it goes from transparent to opaque over its first second.
		/// Drag 3 removes 5% of velocity per frame at 60 frames per second, and speed is capped at
		/// 640.
		/// </summary>
		public const float defaultSeekerSpawn = 1f;
		public const int defaultSeekerDamage = 25;
		public const int defaultSeekerPointValue = 5;
		public const float defaultSeekerDrag = 3f;
		public const float defaultSeekerMaximumVelocity = 640f;
		public const float defaultSeekerAcceleration = 32768f;
		public const float defaultSeekerFadeIn = 1f;
		public const int defaultSeekerLife = 20;
		public const float defaultSeekerRadius = 20f;
		public const float defaultSeekerMass = 16f;
		public const bool defaultSeekerCollisions = false;
		/// <summary>
		/// True makes EnemySeeker set its velocity straight at its target each frame instead of
		/// adding to it.
		/// </summary>
		public const bool defaultSeekerSynchronized = true;
		public const bool defaultSeekerDieOnTouch = true;

		#endregion

		#region Dart

		/// <summary>
		/// DartFadeIn 1.5 is the longest fade among these enemy defaults, and Wrecker's 0.5 is the
		/// shortest.
		/// </summary>
		public const float defaultDartSpawn = 1f;
		public const int defaultDartDamage = 50;
		public const int defaultDartPointValue = 8;
		public const float defaultDartDrag = 0.5f;
		public const float defaultDartMaximumVelocity = 960f;
		public const float defaultDartAcceleration = 640f;
		public const float defaultDartFadeIn = 1.5f;
		public const int defaultDartLife = 45;
		public const float defaultDartRadius = 8f;
		public const float defaultDartMass = 256f;
		public const bool defaultDartCollisions = false;
		public const float defaultDartWaitTime = 2f;
		public const bool defaultDartDieOnTouch = true;

		#endregion

		#region Wrecker

		/// <summary>
		/// Wrecker and Baron are the only enemy types here whose DieOnTouch defaults to false; in
		/// EnemySeeker this flag decides whether touching a ship also kills the enemy.
		/// </summary>
		public const float defaultWreckerSpawn = 1f;
		public const int defaultWreckerDamage = 50;
		public const int defaultWreckerPointValue = 16;
		public const float defaultWreckerDrag = 0.2f;
		public const float defaultWreckerMaximumVelocity = 640f;
		public const float defaultWreckerAcceleration = 172f;
		public const float defaultWreckerFadeIn = 0.5f;
		public const int defaultWreckerLife = 128;
		public const float defaultWreckerRadius = 40f;
		public const float defaultWreckerMass = 96f;
		public const bool defaultWreckerCollisions = false;
		public const bool defaultWreckerDieOnTouch = false;
		#endregion

		#region Baron

		/// <summary>
		/// Baron has zero drag and the largest life (2048), mass (512), damage (100) and point
		/// value (64) among the enemy defaults.
		/// </summary>
		public const float defaultBaronSpawn = 1f;
		public const int defaultBaronDamage = 100;
		public const int defaultBaronPointValue = 64;
		public const float defaultBaronDrag = 0f;
		public const float defaultBaronMaximumVelocity = 720f;
		public const float defaultBaronAcceleration = 0.5f;
		public const float defaultBaronFadeIn = 1f;
		public const int defaultBaronLife = 2048;
		public const float defaultBaronRadius = 32f;
		public const float defaultBaronMass = 512f;
		public const bool defaultBaronCollisions = false;
		public const float defaultBaronInitialSpeed = 64f;
		public const float defaultBaronAccelerationTimer = 2f;
		public const bool defaultBaronDieOnTouch = false;
		#endregion 

		#region Spaz

		/// <summary>
		/// Spaz also has zero drag, and its Acceleration key comes before PointValue, unlike the
		/// other blocks; order does not matter because every access here is by name.
		/// </summary>
		public const float defaultSpazSpawn = 1f;
		public const int defaultSpazDamage = 40;
		public const float defaultSpazAcceleration = 2f;
		public const int defaultSpazPointValue = 8;
		public const float defaultSpazDrag = 0f;
		public const float defaultSpazMaximumVelocity = 720f;
		public const float defaultSpazFadeIn = 1f;
		public const int defaultSpazLife = 30;
		public const float defaultSpazRadius = 10f;
		public const float defaultSpazMass = 128f;
		public const bool defaultSpazCollisions = false;
		public const float defaultSpazAccelerationTimer = 0.2f;
		public const bool defaultSpazDieOnTouch = true;

		#endregion

		#endregion

		#region PowerUps
		/// <summary>
		/// Stackable is the only bool among the power-up defaults, and Multiplier is the only int.
		/// </summary>
		public const float defaultMinPowerUpTimer = 15f;
		public const float defaultPowerUpActiveTime = 30f;
		public const float defaultPowerUpActiveDecrement = 2f;
		public const bool defaultPowerUpStackable = true;
		public const float defaultPowerUpAttack = 1.5f;
		public const float defaultPowerUpShield = 1f;
		public const float defaultPowerUpRegen = 2f;
		public const int defaultPowerUpMultiplier = 1;


		#endregion

		#region Arena
		/// <summary>
		/// LoadDefaults sets width, height, radius and ring size together, whatever value
		/// ArenaShape holds.
		/// </summary>
		public const int defaultMaxEnemies = 200;
		public const int defaultArenaShape = 1;
		public const float defaultArenaWidth = 1300f;
		public const float defaultArenaHeight = 800f;
		public const float defaultArenaRadius = 700f;
		public const float defaultRingSize = 160f;
		#endregion

		#region Game Interface
		/// <summary>
		/// LoadDefaults does not apply these interface defaults; the live interface fields above
		/// get their starting values from their own initializers.
		/// </summary>
		public const bool defaultLoop = false;
		public const bool defaultShuffle = false;
		public const bool defaultSound = true;
		public const bool defaultWaveWalls = true;
		public const bool defaultMotionBlur = false;
		public const bool defaultNeonEffect = true;
		public const bool defaultHUDOn = true;
		#endregion
		#endregion

		#region Variables
		#region Bomb
		/// <summary>
		/// An EnemySeeker built before LoadDefaults runs would read SeekerRadius as 0 and build a
		/// circle polygon with zero radius.
		/// </summary>
		public static int BombEnemies;
		#endregion

		#region Laser
		public static int LaserDamage;
		public static float LaserMass;
		public static float LaserSpeed;
		#endregion

		#region Shield
		public static float ShieldMaximum;
		public static float ShieldRegeneration;
		public static float ShieldWaitAfterHit;

		#endregion

		#region Ship
		public static float ShipMaximumVelocity;
		public static float ShipSpeed;
		public static float ShipDrag;
		public static float ShipRadius;
		public static float ShipMass;
		#endregion

		#region World
		public static int PowerUpScore;
		public static float DeathPointLoss;
		#endregion

		#region Gul
		#region Mellow
		public static float MellowSpawn;
		public static int MellowDamage;
		public static int MellowPointValue;
		public static float MellowDrag;
		public static float MellowMaximumVelocity;
		public static float MellowAcceleration;
		public static float MellowFadeIn;
		public static int MellowLife;
		public static float MellowRadius;
		public static float MellowMass;
		public static bool MellowCollisions;
		public static bool MellowSynchronized;
		public static bool MellowDieOnTouch;

		#endregion

		#region Seeker

		/// <summary>
		/// EnemySeeker reads all of these except SeekerSpawn, once each, in its constructor.
		/// </summary>
		public static float SeekerSpawn;
		public static int SeekerDamage;
		public static int SeekerPointValue;
		public static float SeekerDrag;
		public static float SeekerMaximumVelocity;
		public static float SeekerAcceleration;
		/// <summary>
		/// SeekerFadeIn feeds three seeker fields: the safe timer, its maximum and the fade-in
		/// maximum. It therefore sets both how long a seeker is untouchable and how long it takes
		/// to become fully opaque.
		/// </summary>
		public static float SeekerFadeIn;
		public static int SeekerLife;
		public static float SeekerRadius;
		public static float SeekerMass;
		public static bool SeekerCollisions;
		public static bool SeekerSynchronized;
		public static bool SeekerDieOnTouch;
		#endregion

		#region Dart

		public static float DartSpawn;
		public static int DartDamage;
		public static int DartPointValue;
		public static float DartDrag;
		public static float DartMaximumVelocity;
		public static float DartAcceleration;
		public static float DartFadeIn;
		public static int DartLife;
		public static float DartRadius;
		public static float DartMass;
		public static bool DartCollisions;
		public static float DartWaitTime;
		public static bool DartDieOnTouch;
		#endregion

		#region Wrecker

		public static float WreckerSpawn;
		public static int WreckerDamage;
		public static int WreckerPointValue;
		public static float WreckerDrag;
		public static float WreckerMaximumVelocity;
		public static float WreckerAcceleration;
		public static float WreckerFadeIn;
		public static int WreckerLife;
		public static float WreckerRadius;
		public static float WreckerMass;
		public static bool WreckerCollisions;
		public static bool WreckerDieOnTouch;

		#endregion

		#region Baron

		public static float BaronSpawn;
		public static int BaronDamage;
		public static int BaronPointValue;
		public static float BaronDrag;
		public static float BaronMaximumVelocity;
		public static float BaronAcceleration;
		public static float BaronFadeIn;
		public static int BaronLife;
		public static float BaronRadius;
		public static float BaronMass;
		public static bool BaronCollisions;
		public static float BaronInitialSpeed;
		public static float BaronAccelerationTimer;
		public static bool BaronDieOnTouch;
		#endregion

		#region Spaz

		public static float SpazSpawn;
		public static int SpazDamage;
		public static float SpazAcceleration;
		public static int SpazPointValue;
		public static float SpazDrag;
		public static float SpazMaximumVelocity;
		public static float SpazFadeIn;
		public static int SpazLife;
		public static float SpazRadius;
		public static float SpazMass;
		public static bool SpazCollisions;
		public static float SpazAccelerationTimer;
		public static bool SpazDieOnTouch;

		#endregion

		#endregion

		#region PowerUps
		public static float MinPowerUpTimer;
		public static float PowerUpActiveTime;
		public static float PowerUpActiveDecrement;
		public static bool PowerUpStackable;
		public static float PowerUpAttack;
		public static float PowerUpShield;
		public static float PowerUpRegen;
		public static int PowerUpMultiplier;


		#endregion

		#region Arena



		public static int MaxEnemies;

		public static int ArenaShape;
		public static float ArenaWidth;
		public static float ArenaHeight;
		public static float RingSize;

		public static float ArenaRadius;
		#endregion

		#endregion

		#endregion

		#region Media Player
		
		/// <summary>
		/// Shared media state that LoadDefaults never sets, so these stay null until other code
		/// assigns them.
		/// </summary>
		public static SongCollection LoadedSongs;
		public static Song CurrentSong;
		public static MediaSource source;
		public static StorageDevice device;

		#endregion

		#region Set Default Values
		/// <summary>
		/// Overwrites every gameplay field with its default, so calling it mid-game resets any rule
		/// that was changed; a seeker that already exists keeps the values it copied.
		/// </summary>
		public static void LoadDefaults()
		{
			#region PowerUps
			// Each line copies one independent const, so the order of these blocks has no effect
			// and regrouping them changes nothing.
			MinPowerUpTimer = defaultMinPowerUpTimer;
			PowerUpActiveTime = defaultPowerUpActiveTime;
			PowerUpActiveDecrement = defaultPowerUpActiveDecrement;
			PowerUpStackable = defaultPowerUpStackable;
			PowerUpAttack = defaultPowerUpAttack;
			PowerUpShield = defaultPowerUpShield;
			PowerUpRegen = defaultPowerUpRegen;
			PowerUpMultiplier = defaultPowerUpMultiplier;


			#endregion

			#region Arena
			MaxEnemies = defaultMaxEnemies;
			ArenaShape = defaultArenaShape;
			ArenaHeight = defaultArenaHeight;
			ArenaWidth = defaultArenaWidth;
			ArenaRadius = defaultArenaRadius;
			RingSize = defaultRingSize;
			#endregion

			#region Gul
			#region Baron
			BaronSpawn = defaultBaronSpawn;
			BaronAcceleration = defaultBaronAcceleration;
			BaronAccelerationTimer = defaultBaronAccelerationTimer;
			BaronCollisions = defaultBaronCollisions;
			BaronDamage = defaultBaronDamage;
			BaronDrag = defaultBaronDrag;
			BaronFadeIn = defaultBaronFadeIn;
			BaronInitialSpeed = defaultBaronInitialSpeed;
			BaronLife = defaultBaronLife;
			BaronMass = defaultBaronMass;
			BaronMaximumVelocity = defaultBaronMaximumVelocity;
			BaronPointValue = defaultBaronPointValue;
			BaronRadius = defaultBaronRadius;
			BaronDieOnTouch = defaultBaronDieOnTouch;
			#endregion

			#region Dart
			DartSpawn = defaultDartSpawn;
			DartAcceleration = defaultDartAcceleration;
			DartWaitTime = defaultDartWaitTime;
			DartCollisions = defaultDartCollisions;
			DartDamage = defaultDartDamage;
			DartDrag = defaultDartDrag;
			DartFadeIn = defaultDartFadeIn;
			DartLife = defaultDartLife;
			DartMass = defaultDartMass;
			DartMaximumVelocity = defaultDartMaximumVelocity;
			DartPointValue = defaultDartPointValue;
			DartRadius = defaultDartRadius;
			DartDieOnTouch = defaultDartDieOnTouch;
			#endregion

			#region Mellow
			MellowSpawn = defaultMellowSpawn;
			MellowAcceleration = defaultMellowAcceleration;
			MellowCollisions = defaultMellowCollisions;
			MellowSynchronized = defaultMellowSynchronized;
			MellowDamage = defaultMellowDamage;
			MellowDrag = defaultMellowDrag;
			MellowFadeIn = defaultMellowFadeIn;
			MellowLife = defaultMellowLife;
			MellowMass = defaultMellowMass;
			MellowMaximumVelocity = defaultMellowMaximumVelocity;
			MellowPointValue = defaultMellowPointValue;
			MellowRadius = defaultMellowRadius;
			MellowDieOnTouch = defaultMellowDieOnTouch;
			#endregion

			#region Seeker
			SeekerSpawn = defaultSeekerSpawn;
			SeekerAcceleration = defaultSeekerAcceleration;
			SeekerCollisions = defaultSeekerCollisions;
			SeekerSynchronized = defaultSeekerSynchronized;
			SeekerDamage = defaultSeekerDamage;
			SeekerDrag = defaultSeekerDrag;
			SeekerFadeIn = defaultSeekerFadeIn;
			SeekerLife = defaultSeekerLife;
			SeekerMass = defaultSeekerMass;
			SeekerMaximumVelocity = defaultSeekerMaximumVelocity;
			SeekerPointValue = defaultSeekerPointValue;
			SeekerRadius = defaultSeekerRadius;
			SeekerDieOnTouch = defaultSeekerDieOnTouch;
			#endregion

			#region Wrecker
			WreckerSpawn = defaultWreckerSpawn;
			WreckerAcceleration = defaultWreckerAcceleration;
			WreckerCollisions = defaultWreckerCollisions;
			WreckerDamage = defaultWreckerDamage;
			WreckerDrag = defaultWreckerDrag;
			WreckerFadeIn = defaultWreckerFadeIn;
			WreckerLife = defaultWreckerLife;
			WreckerMass = defaultWreckerMass;
			WreckerMaximumVelocity = defaultWreckerMaximumVelocity;
			WreckerPointValue = defaultWreckerPointValue;
			WreckerRadius = defaultWreckerRadius;
			WreckerDieOnTouch = defaultWreckerDieOnTouch;
			#endregion

			#region Spaz
			SpazSpawn = defaultSpazSpawn;
			SpazDamage = defaultSpazDamage;
			SpazAcceleration = defaultSpazAcceleration;
			SpazPointValue = defaultSpazPointValue;
			SpazDrag = defaultSpazDrag;
			SpazMaximumVelocity = defaultSpazMaximumVelocity;
			SpazFadeIn = defaultSpazFadeIn;
			SpazLife = defaultSpazLife;
			SpazRadius = defaultSpazRadius;
			SpazMass = defaultSpazMass;
			SpazCollisions = defaultSpazCollisions;
			SpazAccelerationTimer = defaultSpazAccelerationTimer;
			SpazDieOnTouch = defaultSpazDieOnTouch;
			#endregion
			#endregion

			// DeathPointLoss and PowerUpScore sit outside any region here, though their fields
			// live in the World region above.
			DeathPointLoss = defaultDeathPointLoss;
			PowerUpScore = defaultPowerUpScore;

			#region Bomb
			BombEnemies = defaultBombEnemies;
			#endregion
			
			#region Laser
			LaserDamage = defaultLaserDamage;
			LaserMass = defaultLaserMass;
			LaserSpeed = defaultLaserSpeed;
			#endregion

			#region Shield
			ShieldMaximum = defaultShieldMaximum;
			ShieldRegeneration = defaultShieldRegeneration;
			ShieldWaitAfterHit = defaultShieldWaitAfterHit;
			#endregion

			#region Ship
			ShipDrag = defaultShipDrag;
			ShipMass = defaultShipMass;
			ShipMaximumVelocity = defaultShipMaximumVelocity;
			ShipRadius = defaultShipRadius;
			ShipSpeed = defaultShipSpeed;
			#endregion
		}
		#endregion
	}
}
