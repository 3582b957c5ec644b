/*
 * Starts the application and supplies its localized interface text. Main prepares Windows Forms,
 * creates a swcontrol and calls its checks in a fixed order. When the second Test call returns
 * true, it opens the UIDiagram window with the user, day count and run count filled in by Cos.
 * App.String maps a text key to Italian or English by the current thread's UI culture. AsciiKeys
 * holds character constants, and exButton compares ENTER against typed characters.
 */
using System;
using System.Security.Cryptography;
using System.Threading;



namespace AirCalc
{
	/// <summary>
	/// Summary description for App.
	/// </summary>
	class App
	{
		/// <summary>
		/// Product name. The "TITLE" text in String inserts it, so changing it changes the window
		/// title in both languages.
		/// </summary>
		public static string Name = "Aria 4.2";
		public static int Version = 420;

		public enum Languages{ITALIAN, ENGLISH}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Gives the UI thread a fixed name, which makes it easy to pick out among the threads
			// while debugging.
			System.Threading.Thread.CurrentThread.Name = "MAIN";
			// Visual styles must be enabled before the first form is created, or the controls draw
			// in the classic look.
			System.Windows.Forms.Application.EnableVisualStyles();
			System.Windows.Forms.Application.DoEvents();
			// Every failure from the checks or from the main window ends up in the catch below.
			// The user sees the exception message, and Main then returns, which closes the
			// program.
			try
			{
				int totsteps = 100;

				// The checks below run in a fixed order: Test, the three IsValidLicense calls,
				// then Test again. Main ignores the return values of the IsValidLicense calls.
				swcontrol s = new swcontrol();                                                        
			
				if(s.Test())
					totsteps++;
			
				s.IsValidLicense();
  
				s.IsValidLicense1();

				s.IsValidLicense2();

				// If this second Test returns false, no window is run and Main returns at once.
				if(s.Test())
				{
					// These start empty and zero. Cos fills them through ref, and UIDiagram
					// receives them whether Cos returns true or false.
					string user = "";
					int days = 0;
					int runs = 0;
					if(s.Cos(ref user, ref days, ref runs))
					{
						totsteps++;
						System.Windows.Forms.Application.Run(new UIDiagram(user, days, runs));
					}
					else
					{
						totsteps++;
						System.Windows.Forms.Application.Run(new UIDiagram(user, days, runs));
					}
				}
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Error in the application:\n" + ex.Message, "Example Software Ltd", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// Returns the interface text for a key, using the language of the calling thread. The
		/// lookup always runs on the current thread, so callers on other threads get text for that
		/// thread's culture. An unknown key returns an empty string, not an exception.
		/// </summary>
		public static string String(string key)
		{

			Languages lang;

			// Only a culture named it-IT in any letter case selects Italian, and every other
			// culture falls back to English. For example, "it-IT" becomes "IT-IT" and selects
			// Italian, while "it-CH" stays English.
			if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper() == "IT-IT")
				lang = Languages.ITALIAN;
			else if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper() == "EN-EN")
				lang = Languages.ENGLISH;
			else if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper() == "EN-US")	
				lang = Languages.ENGLISH;
			else 
				lang = Languages.ENGLISH;

			// Each case returns from within itself, so no case falls through to the next. A key
			// with no case goes on to the empty-string return at the end.
			switch(key)
			{ 

				// These three keys return web addresses rather than display text, and the language
				// picks which page or download is used.
				case "PAY_SW": if ( lang == Languages.ITALIAN) 
								return "http://www.vendor.example/pay.aspx"; 
								else return "http://www.vendor.example/pay_en.aspx"; 
				case "PAY_SWBB": if ( lang == Languages.ITALIAN) 
						return "http://www.vendor.example/paybb.aspx"; 
								else return "http://www.vendor.example/paybb_en.aspx"; 
			
				case "UPDATE_SW": if ( lang == Languages.ITALIAN) 
						return "http://www.vendor.example/download/aria.zip"; 
								else return "http://www.vendor.example/download/aria_en.zip"; 

				case "SAVEAS": 
								if ( lang == Languages.ITALIAN) 
									return "Salva con nome"; 
								else 
									return "Save As"; 

				case "OPEN": 
								if ( lang == Languages.ITALIAN) 
									return "Apri Diagramma"; 
								else 
									return "Open Chart"; 


				case "MENU_HELP": 
								if ( lang == Languages.ITALIAN) 
									return "Guida"; 
								else 
									return "Help"; 

				case "MENU_SUPPORT": 
								if ( lang == Languages.ITALIAN) 
									return "Supporto Tecnico"; 
								else 
									return "Support"; 

				case "MENU_ABOUT": 
								if ( lang == Languages.ITALIAN) 
									return "Informazioni su"; 
								else 
									return "About"; 

				case "MENU_UPDATE": 
								if ( lang == Languages.ITALIAN) 
									return "Aggiornamento Aria"; 
								else 
									return "Update Aria"; 

				case "MENU_OPEN": 
								if ( lang == Languages.ITALIAN) 
									return "Apri..."; 
								else 
									return "Open..."; 

				case "MENU_NEW": 
								if ( lang == Languages.ITALIAN) 
									return "Nuovo Diagramma"; 
								else 
									return "New Chart"; 

				case "MENU_SAVE": 
								if ( lang == Languages.ITALIAN) 
									return "Salva"; 
								else 
									return "Save"; 

				case "MENU_SAVEAS": 
								if ( lang == Languages.ITALIAN) 
									return "Salva con nome..."; 
								else 
									return "Save As..."; 

				case "MENU_EXPORTTOIMAGE": 
								if ( lang == Languages.ITALIAN) 
									return "Esporta come imagine..."; 
								else 
									return "Export to Image"; 

				case "MENU_EXIT": 
								if ( lang == Languages.ITALIAN) 
									return "Uscita"; 
								else 
									return "Exit"; 

				case "MENU_CHARTPROPERTIES": 
								if ( lang == Languages.ITALIAN) 
									return "Proprietà...";
								else 
									return "Chart...";

				case "MENU_POINTPROPERTIES": 
								if ( lang == Languages.ITALIAN) 
									return "Proprietà Punto...";
								else 
									return "Point Properties";

				case "MENU_TRANSPROPERTIES": 
								if ( lang == Languages.ITALIAN) 
									return "Proprietà Trasformazione...";
								else 
									return "Transformation Properties...";

				case "MENU_DEFINEBYMIX": 
								if ( lang == Languages.ITALIAN) 
									return "Punto di Miscela...";
								else 
									return "Mix Point...";

				case "MENU_HUMI": 
								if ( lang == Languages.ITALIAN) 
									return "Umidificatore a Vapore...";
								else 
									return "Steam humidifier...";

				case "HUMI_STEAM": 
								if ( lang == Languages.ITALIAN) 
									return "Umidificatore a Vapore";
								else 
									return "Steam humidifier";

				case "MENU_HEAT": 
								if ( lang == Languages.ITALIAN) 
									return "Batteria Riscaldamento...";
								else 
									return "Heat Exchanger...";

				case "HEAT_EXCHANGER": 
								if ( lang == Languages.ITALIAN) 
									return "Batteria Riscaldamento";
								else 
									return "Heat Exchanger";

				case "MENU_COOL": 
								if ( lang == Languages.ITALIAN) 
									return "Batteria Raffreddamento...";
								else 
									return "Cooler Exchanger...";

				case "COOL_EXCHANGER": 
								if ( lang == Languages.ITALIAN) 
									return "Batteria Raffreddamento";
								else 
									return "Cooler Exchanger";

				case "HUMIDIFIER": 
								if ( lang == Languages.ITALIAN) 
									return "Umidificatore";
								else 
									return "Humidifier";

				case "MENU_PAYNOW": 
								if ( lang == Languages.ITALIAN) 
									return "Paga ora con Paypal...";
								else 
									return "Buy Now with PayPal...";


				// The {0} placeholder is left for the caller to fill with string.Format, so the
				// returned text must not be shown as it is.
				case "SAVE": 
								if ( lang == Languages.ITALIAN) 
									return "Il diagramma è stato modificato.\nSalvare il diagramma psicrometrico {0}?"; 
								else 
									return "The chart has been modified.\nDo you want save psychrometric chart {0}?";

				case "CAPTION_SAVE": 
								if ( lang == Languages.ITALIAN) 
									return "Salva"; 
								else 
									return "Save";


				// Unlike the other texts, this one is already formatted here with App.Name.
				case "TITLE": 
								if ( lang == Languages.ITALIAN) 
										return  string.Format("{0} Diagramma Psicrometrico - Ing. Paolo Bianchi", App.Name); 
								else 
									return  string.Format("{0} Psychrometric Chart - Ing. Paolo Bianchi", App.Name); 


				case "OUT_OF_CHART": 
						if ( lang == Languages.ITALIAN) 
							return "Fuori dal diagramma";
						else 
							return "Out of Chart";



				case "ENTHALPY": 
						if ( lang == Languages.ITALIAN) 
                            return "H (kJ/kg)";
                        else 
                            return "H (kJ/kg)";


				case "TEMPERATURE": 
						if ( lang == Languages.ITALIAN) 
                            return "Temperatura Bulbo Secco (°C)";
						else 
                            return "Dry Bulb Temperature (°C)";


				case "TEMPERATUREA": 
						if ( lang == Languages.ITALIAN) 
                            return "Temperatura (°C)";
						else 
							return "Temperature (°C)";


				case "X": 
						if ( lang == Languages.ITALIAN) 
                            return "Umidità Assoluta (g/kg as)";
						else 
                            return "Humidity Ratio (g/kg da)";

						
				case "RHA": 
						if ( lang == Languages.ITALIAN) 
                            return "UR (%)";
						else 
							return "RH (%)";

						
				case "POINT": 
						if ( lang == Languages.ITALIAN) 
                            return "Punto";
						else 
							return "Point";


				// The text uses the file dialog Filter format: description and pattern pairs
				// separated by '|'. The number of '|' separators must stay odd, or the dialog
				// rejects the filter.
				case "IMAGE_FILTER": 
						if ( lang == Languages.ITALIAN) 
                            return "Immagine Bitmap (*.bmp)|*.bmp|Immagine JPEG (*.jpg)|*.jpg|Immagine GIF (*.gif)|*.gif|Immagine TIFF (*.tif)|*.tif";
						else 
							return "Image Bitmap (*.bmp)|*.bmp|Image JPEG (*.jpg)|*.jpg|Image GIF (*.gif)|*.gif|Image TIFF (*.tif)|*.tif";


				case "DATA_FILTER": 
						if ( lang == Languages.ITALIAN) 
                            return "File Archivio Aria (*.ari)|*.ari";
						else 
							return "Aria File (*.ari)|*.ari";

				case "EXPORT_TO_IMAGE": 
						if ( lang == Languages.ITALIAN) 
							return "Esporta come Immagine";
						else 
							return "Export to Image";

				case "PSYCHROMETRIC_CHART": 
						if ( lang == Languages.ITALIAN) 
							return "Diagramma Psicrometrico";
						else 
							return "Psychrometric Chart";

				case "PSYCHROMETRIC_CHARTA": 
						if ( lang == Languages.ITALIAN) 
							return "DIAGRAMMA ARIA UMIDA";
						else 
							return "PSYCHROMETRIC CHART";


				case "UNTITLED": 
						if ( lang == Languages.ITALIAN) 
							return "Senza Nome";
						else 
							return "Untitled";


				case "DATA_PATH": 
						if ( lang == Languages.ITALIAN) 
							return "Diagrammi";
						else 
							return "Charts";

				case "UPDATE_AVAILABLE": 
						if ( lang == Languages.ITALIAN) 
							return "Disponibile Aggiornamento Ver";
						else 
							return "Update Available Ver";

				// This holds two placeholders, {0} and {1}, which the caller fills with
				// string.Format.
				case "TRIAL_VERSION": 
						if ( lang == Languages.ITALIAN) 
							return "Versione di Prova - Prova {0}/{1}";
						else 
							return "Trial Version - Trial {0}/{1}";

				case "TRIAL_VERSIONA": 
						if ( lang == Languages.ITALIAN) 
							return "Versione di Prova";
						else 
							return "Trial Version";

				case "TRIAL_VERSION_FUNCTION": 
						if ( lang == Languages.ITALIAN) 
							return "Questa è una versione di prova e questa funzione è disabilitata.";
						else 
							return "This is a trial version and this functions is disabled.";

				case "TRIAL_VERSION_EXPIRED": 
						if ( lang == Languages.ITALIAN) 
							return "La versione di prova è scaduta";
						else 
							return "Your trial version has expired";

				case "TRIAL_VERSION_RUN": 
					if ( lang == Languages.ITALIAN) 
							return "Versione di prova";
					else 
							return "Trial Version";
				
				case "NO_INTERNET_CONNECTION": 
						if ( lang == Languages.ITALIAN) 
							return "Nessuna Connessione ad Internet";
						else 
							return "No Internet connection";

				case "RH": 
						if ( lang == Languages.ITALIAN) 
							return "UR";
						else 
							return "RH";

			
				case "THANKSBUY": 
						if ( lang == Languages.ITALIAN) 
							return "Grazie per aver acquistato la licenza, da ora potrai utilizzare il programma il modo completo.\nMemorizza le tue chiavi per ricevere gli aggiornamenti.";
						else 
							return "Thank you for buyng this license, from now on the program will work completely.\nPlease remember your key and unlock in order to obtain future updating.";

				case "SITE": 
						if ( lang == Languages.ITALIAN) 
							return "http://www.vendor.example/robotaria.html";
						else 
							return "http://www.vendor.example/robotaria_en.html";

				
			}

			// Reached only for a key with no case, so misspelled keys show as blank text in the
			// interface.
			return "";
		}
	}

	public class AsciiKeys
	{
		/// <summary>
		/// The carriage return that exButton's KeyPress handler compares against to treat Enter as
		/// a click.
		/// </summary>
		public const char ENTER = '\r';
		public const char ESC = '\u001B';
		public const char TAB = '\t';
		public const char BACKSPACE = '\b';
		public const char DIGIT_0 = '0';
		public const char DIGIT_1 = '1';
		public const char DIGIT_9 = ':';
		public const char DIGIT_A = '@';
		public const char DIGIT_F = 'F';
		public const char DIGIT_Z = 'Z';
		public const char DIGIT_a = 'a';
		public const char DIGIT_f = 'f';
		public const char DIGIT_z = 'z';
	}
}
