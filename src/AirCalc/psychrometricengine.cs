/*
 * Holds the document data for a psychrometric chart and moves it to and from a Psycro. FileData
 * keeps the per-point values, Qs and H, and CopyTo and CopyFrom copy them into or out of a Psycro.
 * A new Chart starts with 15 named points, 14 transformations and default colors. Clone makes a
 * separate Chart by writing the object through BinarySerializer and reading it back. The
 * BinSerializable numbers give each field its serialized index.
 */
using System;
using System.Collections;
using System.Drawing;

namespace AirCalc
{
	[FileVersion("SYS_V01")] 
	public class FileData
	{
		[BinSerializable(0)]
		public Chart Chart;

		//current point X,Y
		[BinSerializable(1)]
		public float[] CurrentTs = new float[15];
		/// <summary>
		/// The first four arrays are parallel, and each index is one of the 15 points.
		/// </summary>
		[BinSerializable(2)]
		public float[] CurrentXs = new float[15];

		//current point UR,H
		[BinSerializable(3)]
		public float[] CurrentURs = new float[15];
		[BinSerializable(4)]
		public float[] CurrentHs = new float[15];
		//q
		[BinSerializable(5)]
		public float[] Qs = new float[14];

		/// <summary>
		/// Copied to and from Psycro.Altitude.
		/// </summary>
		[BinSerializable(6)]
		public float H;

		[BinSerializable(7)]
		public float Reserved3;
		[BinSerializable(8)]
		public float Reserved4;

		[BinSerializable(10)]
		public float[] Reserved5 = new float[15];


		#region Savings

		[BinSerializable(11)]
		public int Reserved6 = 0;

		[BinSerializable(12)]
		public int Reserved7 = 0;


		[BinSerializable(13)]
		public string Reserved8 = "";

		[BinSerializable(14)]
		public string Reserved9 = "";

		#endregion

		/// <summary>
		/// The arrays are created with their fixed lengths by their initializers, and Chart stays
		/// null until CopyFrom runs or deserialization fills it.
		/// </summary>
		public FileData()
		{
			H = 0;
		}

		/// <summary>
		/// The loop bounds come from this object's arrays, so p's arrays must have at least 15 and
		/// 14 elements, or an IndexOutOfRangeException is thrown.
		/// </summary>
		public void CopyTo(Psycro p)
		{

			for (int i=0; i < this.CurrentTs.Length; i++)
			{
				p.CurrentTs[i] = this.CurrentTs[i];  
				p.CurrentXs[i] = this.CurrentXs[i];  

				p.CurrentURs[i] = this.CurrentURs[i];  
				p.CurrentHs[i] = this.CurrentHs[i];  
			}

			for (int i=0; i < this.Qs.Length; i++)
			{
				p.Qs[i] = this.Qs[i];  
			}


			p.Altitude = this.H;

			// The Chart is cloned so that p and this FileData never share one Chart object. A null
			// Chart throws a NullReferenceException here, after the arrays have already been
			// copied.
			p.Chart = (Chart) this.Chart.Clone();			
		}

		/// <summary>
		/// This is the reverse of CopyTo and has the same length rules. p.Chart must not be null.
		/// </summary>
		public void CopyFrom(Psycro p)
		{
			for (int i=0; i < this.CurrentTs.Length; i++)
			{
				this.CurrentTs[i] = p.CurrentTs[i];  
				this.CurrentXs[i] = p.CurrentXs[i];  

				this.CurrentURs[i] = p.CurrentURs[i];  
				this.CurrentHs[i] = p.CurrentHs[i];  
			}

			for (int i=0; i < this.Qs.Length; i++)
			{
				this.Qs[i] = p.Qs[i];  
			}


			this.H = p.Altitude;
			this.Chart = (Chart) p.Chart.Clone();
		}

	}

	/// <summary>
	/// Display settings, points and transformations for one chart. The order of the fields matters
	/// only through their BinSerializable indices.
	/// </summary>
	[FileVersion("SYS_V01")] 
	public class Chart : ICloneable
	{

		#region istanze
		[BinSerializable(0)]
		public string Name;

		[BinSerializable(1)]
		public Color BackColor;

		[BinSerializable(2)]
		public Color TemperatureColor;

		[BinSerializable(3)]
		public Color AbsHumidityColor;

		[BinSerializable(4)]
		public Color EnthalpyColor;

		[BinSerializable(5)]
		public Color BorderColor;

		[BinSerializable(6)]
		public Color HumidityColor;

		[BinSerializable(10)]
		public bool ShowAbsHumidity;

		[BinSerializable(11)]
		public bool ShowHumidity;

		[BinSerializable(12)]
		public bool ShowTemperature;

		[BinSerializable(13)]
		public bool ShowEnthalpy;

		[BinSerializable(14)]
		public string FileName;

		/// <summary>
		/// There are 15 AirPoint objects, and transformation k runs from point k to point k+1.
		/// </summary>
		[BinSerializable(15)]
		public ArrayList AirPoints;

		[BinSerializable(16)]
		public ArrayList AirTransformations;

		#region Reserved parameters
		
		/// <summary>
		/// The constructor does not set these, so a new chart starts with both values at 0.
		/// </summary>
		[BinSerializable(17)]
		public float MinT;

		[BinSerializable(18)]
		public float MaxT;

		[BinSerializable(19)]
		public float Reserved1;

		[BinSerializable(20)]
		public float Reserved2;

		[BinSerializable(21)]
		public float Reserved3;

		[BinSerializable(22)]
		public float Reserved4;

		[BinSerializable(23)]
		public float Reserved5;

		[BinSerializable(24)]
		public int MeasureUnit = 0;

		#endregion

		#endregion

		public Chart()
		{
			this.AirPoints = new ArrayList();
			// Point i gets Psycro.TransfColors[i], so TransfColors needs at least 15 entries.
			for (int i=0 ; i < 15 ; i++)
			{
				AirPoint aPoint = new AirPoint();
				aPoint.Description = "P " + (i + 1).ToString();
				aPoint.PointColor = Psycro.TransfColors[i];
				AirPoints.Add(aPoint);
			}

			this.AirTransformations = new ArrayList();
			// The loop runs i from 1 to 14, making 14 transformations. For i = 1 the name is "T
			// 1-2" and the color is TransfColors[0], the same color as point P 1.
			for (int i=1 ; i < 15 ; i++)
			{
				AirTrans aTrans = new AirTrans();
				aTrans.Description = "T " + (i).ToString() + "-" + (i+1).ToString();
				aTrans.TransColor = Psycro.TransfColors[i - 1];
				AirTransformations.Add(aTrans);
			}
			
			// colori di default ddi tutto
			this.AbsHumidityColor = Color.CornflowerBlue;
			this.HumidityColor = Color.CornflowerBlue;
			this.BorderColor = Color.CornflowerBlue;
			this.TemperatureColor = Color.Red;
			this.EnthalpyColor = Color.Orange;
			this.BackColor = Color.FromArgb(248, 248, 255);
			// mostro tutte le curve per default
			this.ShowAbsHumidity = true;
			this.ShowHumidity = true;
			this.ShowTemperature = true;
			this.ShowEnthalpy = true;
			// non ancora salvato
			this.FileName = "";
			this.Name = "";	
		}

		/// <summary>
		/// Returns a new Chart rebuilt from serialized bytes, not a memberwise copy, so changes to
		/// the copy's lists do not reach this chart.
		/// </summary>
		public object Clone()
		{
			System.IO.MemoryStream ms = new System.IO.MemoryStream();

			BinarySerializer bs = new BinarySerializer(); 
			bs.Serialize(ms,this);
			// Rewinds the stream, because after Serialize the position is at the end and
			// Deserialize would have nothing to read.
			ms.Position = 0;

			Chart o = (Chart) bs.Deserialize(ms);
			ms.Close();
			return o;
		}

	}



}
