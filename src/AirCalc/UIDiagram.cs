/*
 * Main window of a psychrometric chart editor. It holds a chart control, a list of air points, a
 * list of the transformations between neighbouring points, and a status bar. Menu and toolbar
 * commands open dialogs that edit the shared chart control; after each dialog returns OK, the
 * lists are rebuilt from the control's current arrays. When the form loads, a background thread
 * downloads a text descriptor with version, price and banner data plus up to four banner images.
 * It hands them back to the UI thread, where a timer rotates the banners. The start string passed
 * to the constructor selects trial behaviour: no saving, no save prompts, and a purchase dialog
 * that keeps coming back.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net.Mail;
using System.Collections.Specialized;
using System.IO;
using System.Net;
namespace AirCalc
{
	/// <summary>
	/// Descrizione di riepilogo per Diagram.
	/// </summary>
	public class UIDiagram : System.Windows.Forms.Form
	{
		/// <summary>
		/// Indices into imlmenu used by CreateMainMenu, so the member order must match the image
		/// order in that list.
		/// </summary>
		private enum mnuimages{NEW,LOAD,SAVE,CHART,POINT,TRANS,HELP,UPDATE}
		private System.ComponentModel.IContainer components;

		
		internal System.Windows.Forms.PictureBox picSponsor;
		public System.Windows.Forms.ImageList iml;
		/// <summary>
		/// Read by Diagram_Load to decide whether the banner download thread is started; Init sets
		/// it back to true.
		/// </summary>
		private bool ShowSponsor=true;
		public bool firsttime;
		/// <summary>
		/// Four parallel banner slots indexed by selectedsponsor: image URL, link opened on click,
		/// display seconds and decoded bitmap.
		/// </summary>
		private string[] SponsorImages=new string[4];
		private string[] SponsorLink=new string[4];
		private int[] SponsorTime=new int[4];
		private Bitmap[] SponsorBitmap=new Bitmap[4];
		private System.Windows.Forms.ToolTip tltHelp;
		public System.Windows.Forms.ImageList imlsponsor;
		private System.Windows.Forms.Timer tmr;
		/// <summary>
		/// Background download thread; loadsponsor sets it to null when it ends, and closing code
		/// aborts it if it is still set.
		/// </summary>
		System.Threading.Thread t;
		/// <summary>
		/// Current banner slot; -1 until the first tmr_Tick, which moves it to 0, after which it
		/// cycles 0 to 3.
		/// </summary>
		private int selectedsponsor=-1;
		/// <summary>
		/// Trial timer: started from Diagram_Load only when startstring is not empty, first after
		/// 2000 ms and then every 180000 ms.
		/// </summary>
		private System.Windows.Forms.Timer tmrEndApplication;
		private System.Windows.Forms.HelpProvider hlp;
		UIProperties UIProperties;
		private UIBuy m_UIBuy;
		private System.Windows.Forms.ToolBar tlb;
		private System.Windows.Forms.ImageList imlbuttons;
		private System.Windows.Forms.ToolBarButton tlbDefine;
		private System.Windows.Forms.ToolBarButton tlbsep1;
		private System.Windows.Forms.ToolBarButton tlbUpdate;
		private System.Windows.Forms.ToolBarButton tlbSep2;
		private System.Windows.Forms.ToolBarButton tlbSaveChart;
		private System.Windows.Forms.ToolBarButton tlbLoadChart;
		private System.Windows.Forms.Panel panCenter;
		private System.Windows.Forms.Panel pan;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pandx;
		private System.Windows.Forms.ToolBarButton tlbNew;
		private System.Windows.Forms.ListView lswPoints;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.ListView lswTrasformation;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.ColumnHeader columnHeader8;
		private RalroVio.Controls.TitleBar titleBar4;
		public System.Windows.Forms.StatusBarPanel stbVals;
		private System.Windows.Forms.MenuItem m_mnuFile;
		private GraphicMenuItem m_mnuOpen;
		private GraphicMenuItem m_mnuSave;
		private GraphicMenuItem m_mnuSaveAs;
		private GraphicMenuItem m_mnuNew;
		private GraphicMenuItem m_mnuExportToImage;
		private GraphicMenuItem m_mnuExit;
		private System.Windows.Forms.MenuItem m_mnuChart;
		private GraphicMenuItem m_mnuChartProperties;
		private GraphicMenuItem m_mnuPointProperties;
		private GraphicMenuItem m_mnuTransProperties;
		private GraphicMenuItem m_mnuDefineByMix;
		private GraphicMenuItem m_mnuHumi;
		private GraphicMenuItem m_mnuHeat;
		private GraphicMenuItem m_mnuCool;
		private System.Windows.Forms.MenuItem m_mnuHelp;
		private GraphicMenuItem m_mnuHelpMe;
		private GraphicMenuItem m_mnuSupport;
		private GraphicMenuItem m_mnuAbout;
		private GraphicMenuItem m_mnuUpdate;
		private GraphicMenuItem m_mnuPayNow;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.StatusBarPanel stbP;
		public System.Windows.Forms.StatusBar stb;
		/// <summary>
		/// Values parsed from the downloaded descriptor; htmlistruction1 is shown and passed to
		/// UIBuy as the price, and htmlVersion is compared with App.Version to enable updating.
		/// </summary>
		private int htmlVersion;
		private string htmlistruction1;
		private string htmlistruction2;
		private string htmlistruction3;
		private System.Windows.Forms.MainMenu mnu;
		private Psycro psycro;
		private System.Windows.Forms.ToolBarButton tlbSetup;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.ColumnHeader columnHeader15;
		private System.Windows.Forms.ToolBarButton tlbTransformation;
		public System.Windows.Forms.StatusBarPanel stbPoint;
		/// <summary>
		/// Becomes true as soon as the descriptor request gets a response, before any parsing, so a
		/// malformed descriptor still counts as connected.
		/// </summary>
		internal bool internetconnection=false;
		private System.Windows.Forms.StatusBarPanel stbTransf;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.StatusBarPanel stbMessage;
		/// <summary>
		/// Empty for normal use; "TR" and "EN" are the values tested here for status text and the
		/// pay-now menu, and any non-empty value disables saving and arms the trial timer.
		/// </summary>
		internal string startstring="";
		public System.Windows.Forms.ImageList imlmenu;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton tlbMix;
		private System.Windows.Forms.ToolBarButton tlbHumi;
		private System.Windows.Forms.ToolBarButton tlbHeat;
		private System.Windows.Forms.ToolBarButton tlbCool;
		private System.Windows.Forms.ToolBarButton tlbSep3;
		/// <summary>
		/// Trial constructor: count and total fill the two placeholders of the TRIAL_VERSION text
		/// shown in the message panel.
		/// </summary>
		public UIDiagram(string a,int count,int total)
		{
			//
			// Necessario per la Designer support
			//
			startstring=a;
			// InitializeComponent must run first, because Init uses psycro, the menu roots and the
			// image lists that it creates.
			InitializeComponent();
			Init();
			if(startstring=="TR")
			{
				stbMessage.Text=string.Format(App.String("TRIAL_VERSION"),count,total);
			}
			
			if(startstring=="EN")
			{
				stbMessage.Text=App.String("TRIAL_VERSION_EXPIRED");
			}
		}
		public UIDiagram()
		{
			startstring="";
			InitializeComponent();
			Init();
		}
		

		/// <summary>
		/// Wires events and fills the lists. CreateMainMenu needs the image lists already built,
		/// and FillPoints must create the list rows before FillLists writes into them. Every flow
		/// rate in Qs starts at 1000, which FillLists shows in the transformation list.
		/// </summary>
		public void Init()
		{
			CreateMainMenu();
			selectedsponsor=-1;
			// Closing runs CheckSave and stops the download thread, so it must be attached before
			// the form can be shown.
			this.Closing+=new CancelEventHandler(Diagram_Closing);
			psycro.ChangePoint+=new Psycro.ChangePointDelegate(psycro_ChangePoint);
			psycro.MoveMouseOnChart+=new Psycro.MoveMouseOnChartDelegate(psycro_MoveMouseOnChart);
			this.Load +=new EventHandler(Diagram_Load);
			psycro.DrawTrasformation=true;
			Reset(true);
			// The banner timer stays off until loadimage has filled the slots and restarts it.
			tmr.Stop();
			this.lswPoints.SelectedIndexChanged  +=new EventHandler(lswPoints_SelectedIndexChanged );
			this.lswTrasformation.SelectedIndexChanged  +=new EventHandler(lswTrasformation_SelectedIndexChanged );
			lswPoints.ItemCheck+=new ItemCheckEventHandler(lswPoints_ItemCheck);
			for(int i=0;i<psycro.Qs.Length;i++)
			{
				psycro.Qs[i]=1000;
			}
			Text+=App.Name;
			FillPoints();
			// Pushes the control's starting altitude through SetAltitude so the pressure panel and
			// lists show it from the start.
			SetAltitude(psycro.Altitude);
			ShowSponsor=true;
		}
		

		/// <summary>
		/// Liberare le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione, non modificare
		/// il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UIDiagram));
			this.iml = new System.Windows.Forms.ImageList(this.components);
			this.tmr = new System.Windows.Forms.Timer(this.components);
			this.picSponsor = new System.Windows.Forms.PictureBox();
			this.tltHelp = new System.Windows.Forms.ToolTip(this.components);
			this.tlb = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tlbNew = new System.Windows.Forms.ToolBarButton();
			this.tlbLoadChart = new System.Windows.Forms.ToolBarButton();
			this.tlbSaveChart = new System.Windows.Forms.ToolBarButton();
			this.tlbsep1 = new System.Windows.Forms.ToolBarButton();
			this.tlbDefine = new System.Windows.Forms.ToolBarButton();
			this.tlbTransformation = new System.Windows.Forms.ToolBarButton();
			this.tlbMix = new System.Windows.Forms.ToolBarButton();
			this.tlbSetup = new System.Windows.Forms.ToolBarButton();
			this.tlbSep2 = new System.Windows.Forms.ToolBarButton();
			this.tlbHumi = new System.Windows.Forms.ToolBarButton();
			this.tlbHeat = new System.Windows.Forms.ToolBarButton();
			this.tlbCool = new System.Windows.Forms.ToolBarButton();
			this.tlbSep3 = new System.Windows.Forms.ToolBarButton();
			this.tlbUpdate = new System.Windows.Forms.ToolBarButton();
			this.imlbuttons = new System.Windows.Forms.ImageList(this.components);
			this.panCenter = new System.Windows.Forms.Panel();
			this.pan = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pandx = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.lswTrasformation = new System.Windows.Forms.ListView();
			this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.lswPoints = new System.Windows.Forms.ListView();
			this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.stb = new System.Windows.Forms.StatusBar();
			this.stbP = new System.Windows.Forms.StatusBarPanel();
			this.stbVals = new System.Windows.Forms.StatusBarPanel();
			this.stbPoint = new System.Windows.Forms.StatusBarPanel();
			this.stbTransf = new System.Windows.Forms.StatusBarPanel();
			this.stbMessage = new System.Windows.Forms.StatusBarPanel();
			this.imlsponsor = new System.Windows.Forms.ImageList(this.components);
			this.tmrEndApplication = new System.Windows.Forms.Timer(this.components);
			this.hlp = new System.Windows.Forms.HelpProvider();
			this.mnu = new System.Windows.Forms.MainMenu(this.components);
			this.m_mnuFile = new System.Windows.Forms.MenuItem();
			this.m_mnuChart = new System.Windows.Forms.MenuItem();
			this.m_mnuHelp = new System.Windows.Forms.MenuItem();
			this.imlmenu = new System.Windows.Forms.ImageList(this.components);
			this.psycro = new AirCalc.Psycro();
			((System.ComponentModel.ISupportInitialize)(this.picSponsor)).BeginInit();
			this.panCenter.SuspendLayout();
			this.pan.SuspendLayout();
			this.pandx.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.stbP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stbVals)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stbPoint)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stbTransf)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stbMessage)).BeginInit();
			this.SuspendLayout();
			// 
			// iml
			// 
			this.iml.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iml.ImageStream")));
			this.iml.TransparentColor = System.Drawing.Color.Purple;
			this.iml.Images.SetKeyName(0, "");
			// 
			// tmr
			// 
			this.tmr.Interval = 13000;
			this.tmr.Tick += new System.EventHandler(this.tmr_Tick);
			// 
			// picSponsor
			// 
			this.picSponsor.AccessibleDescription = null;
			this.picSponsor.AccessibleName = null;
			resources.ApplyResources(this.picSponsor, "picSponsor");
			this.picSponsor.BackColor = System.Drawing.Color.White;
			this.picSponsor.BackgroundImage = null;
			this.picSponsor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picSponsor.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picSponsor.Font = null;
			this.hlp.SetHelpKeyword(this.picSponsor, null);
			this.hlp.SetHelpNavigator(this.picSponsor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("picSponsor.HelpNavigator"))));
			this.hlp.SetHelpString(this.picSponsor, null);
			this.picSponsor.ImageLocation = null;
			this.picSponsor.Name = "picSponsor";
			this.hlp.SetShowHelp(this.picSponsor, ((bool)(resources.GetObject("picSponsor.ShowHelp"))));
			this.picSponsor.TabStop = false;
			this.tltHelp.SetToolTip(this.picSponsor, resources.GetString("picSponsor.ToolTip"));
			this.picSponsor.Click += new System.EventHandler(this.picSponsor_Click);
			// 
			// tlb
			// 
			this.tlb.AccessibleDescription = null;
			this.tlb.AccessibleName = null;
			resources.ApplyResources(this.tlb, "tlb");
			this.tlb.BackgroundImage = null;
			this.tlb.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tlb.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					this.toolBarButton1,
																					this.tlbNew,
																					this.tlbLoadChart,
																					this.tlbSaveChart,
																					this.tlbsep1,
																					this.tlbDefine,
																					this.tlbTransformation,
																					this.tlbMix,
																					this.tlbSetup,
																					this.tlbSep2,
																					this.tlbHumi,
																					this.tlbHeat,
																					this.tlbCool,
																					this.tlbSep3,
																					this.tlbUpdate});
			this.tlb.Font = null;
			this.hlp.SetHelpKeyword(this.tlb, null);
			this.hlp.SetHelpNavigator(this.tlb, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("tlb.HelpNavigator"))));
			this.hlp.SetHelpString(this.tlb, null);
			this.tlb.ImageList = this.imlbuttons;
			this.tlb.Name = "tlb";
			this.hlp.SetShowHelp(this.tlb, ((bool)(resources.GetObject("tlb.ShowHelp"))));
			this.tltHelp.SetToolTip(this.tlb, resources.GetString("tlb.ToolTip"));
			this.tlb.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlb_ButtonClick);
			// 
			// toolBarButton1
			// 
			resources.ApplyResources(this.toolBarButton1, "toolBarButton1");
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbNew
			// 
			resources.ApplyResources(this.tlbNew, "tlbNew");
			this.tlbNew.Name = "tlbNew";
			// 
			// tlbLoadChart
			// 
			resources.ApplyResources(this.tlbLoadChart, "tlbLoadChart");
			this.tlbLoadChart.Name = "tlbLoadChart";
			// 
			// tlbSaveChart
			// 
			resources.ApplyResources(this.tlbSaveChart, "tlbSaveChart");
			this.tlbSaveChart.Name = "tlbSaveChart";
			// 
			// tlbsep1
			// 
			resources.ApplyResources(this.tlbsep1, "tlbsep1");
			this.tlbsep1.Name = "tlbsep1";
			this.tlbsep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbDefine
			// 
			resources.ApplyResources(this.tlbDefine, "tlbDefine");
			this.tlbDefine.Name = "tlbDefine";
			// 
			// tlbTransformation
			// 
			resources.ApplyResources(this.tlbTransformation, "tlbTransformation");
			this.tlbTransformation.Name = "tlbTransformation";
			// 
			// tlbMix
			// 
			resources.ApplyResources(this.tlbMix, "tlbMix");
			this.tlbMix.Name = "tlbMix";
			// 
			// tlbSetup
			// 
			resources.ApplyResources(this.tlbSetup, "tlbSetup");
			this.tlbSetup.Name = "tlbSetup";
			// 
			// tlbSep2
			// 
			resources.ApplyResources(this.tlbSep2, "tlbSep2");
			this.tlbSep2.Name = "tlbSep2";
			this.tlbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbHumi
			// 
			resources.ApplyResources(this.tlbHumi, "tlbHumi");
			this.tlbHumi.Name = "tlbHumi";
			// 
			// tlbHeat
			// 
			resources.ApplyResources(this.tlbHeat, "tlbHeat");
			this.tlbHeat.Name = "tlbHeat";
			// 
			// tlbCool
			// 
			resources.ApplyResources(this.tlbCool, "tlbCool");
			this.tlbCool.Name = "tlbCool";
			// 
			// tlbSep3
			// 
			resources.ApplyResources(this.tlbSep3, "tlbSep3");
			this.tlbSep3.Name = "tlbSep3";
			this.tlbSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tlbUpdate
			// 
			resources.ApplyResources(this.tlbUpdate, "tlbUpdate");
			this.tlbUpdate.Name = "tlbUpdate";
			// 
			// imlbuttons
			// 
			this.imlbuttons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlbuttons.ImageStream")));
			this.imlbuttons.TransparentColor = System.Drawing.Color.Purple;
			this.imlbuttons.Images.SetKeyName(0, "");
			this.imlbuttons.Images.SetKeyName(1, "");
			this.imlbuttons.Images.SetKeyName(2, "");
			this.imlbuttons.Images.SetKeyName(3, "");
			this.imlbuttons.Images.SetKeyName(4, "");
			this.imlbuttons.Images.SetKeyName(5, "");
			this.imlbuttons.Images.SetKeyName(6, "");
			this.imlbuttons.Images.SetKeyName(7, "");
			this.imlbuttons.Images.SetKeyName(8, "");
			this.imlbuttons.Images.SetKeyName(9, "");
			this.imlbuttons.Images.SetKeyName(10, "");
			this.imlbuttons.Images.SetKeyName(11, "");
			this.imlbuttons.Images.SetKeyName(12, "");
			this.imlbuttons.Images.SetKeyName(13, "");
			this.imlbuttons.Images.SetKeyName(14, "");
			this.imlbuttons.Images.SetKeyName(15, "");
			this.imlbuttons.Images.SetKeyName(16, "");
			// 
			// panCenter
			// 
			this.panCenter.AccessibleDescription = null;
			this.panCenter.AccessibleName = null;
			resources.ApplyResources(this.panCenter, "panCenter");
			this.panCenter.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.panCenter.BackgroundImage = null;
			this.panCenter.Controls.Add(this.psycro);
			this.panCenter.Font = null;
			this.hlp.SetHelpKeyword(this.panCenter, null);
			this.hlp.SetHelpNavigator(this.panCenter, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panCenter.HelpNavigator"))));
			this.hlp.SetHelpString(this.panCenter, null);
			this.panCenter.Name = "panCenter";
			this.hlp.SetShowHelp(this.panCenter, ((bool)(resources.GetObject("panCenter.ShowHelp"))));
			this.tltHelp.SetToolTip(this.panCenter, resources.GetString("panCenter.ToolTip"));
			// 
			// pan
			// 
			this.pan.AccessibleDescription = null;
			this.pan.AccessibleName = null;
			resources.ApplyResources(this.pan, "pan");
			this.pan.BackgroundImage = null;
			this.pan.Controls.Add(this.panCenter);
			this.pan.Controls.Add(this.splitter1);
			this.pan.Controls.Add(this.pandx);
			this.pan.Font = null;
			this.hlp.SetHelpKeyword(this.pan, null);
			this.hlp.SetHelpNavigator(this.pan, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pan.HelpNavigator"))));
			this.hlp.SetHelpString(this.pan, null);
			this.pan.Name = "pan";
			this.hlp.SetShowHelp(this.pan, ((bool)(resources.GetObject("pan.ShowHelp"))));
			this.tltHelp.SetToolTip(this.pan, resources.GetString("pan.ToolTip"));
			// 
			// splitter1
			// 
			this.splitter1.AccessibleDescription = null;
			this.splitter1.AccessibleName = null;
			resources.ApplyResources(this.splitter1, "splitter1");
			this.splitter1.BackgroundImage = null;
			this.splitter1.Font = null;
			this.hlp.SetHelpKeyword(this.splitter1, null);
			this.hlp.SetHelpNavigator(this.splitter1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitter1.HelpNavigator"))));
			this.hlp.SetHelpString(this.splitter1, null);
			this.splitter1.Name = "splitter1";
			this.hlp.SetShowHelp(this.splitter1, ((bool)(resources.GetObject("splitter1.ShowHelp"))));
			this.splitter1.TabStop = false;
			this.tltHelp.SetToolTip(this.splitter1, resources.GetString("splitter1.ToolTip"));
			// 
			// pandx
			// 
			this.pandx.AccessibleDescription = null;
			this.pandx.AccessibleName = null;
			resources.ApplyResources(this.pandx, "pandx");
			this.pandx.BackgroundImage = null;
			this.pandx.Controls.Add(this.panel1);
			this.pandx.Controls.Add(this.label3);
			this.pandx.Controls.Add(this.splitter3);
			this.pandx.Controls.Add(this.lswTrasformation);
			this.pandx.Controls.Add(this.label2);
			this.pandx.Controls.Add(this.splitter2);
			this.pandx.Controls.Add(this.lswPoints);
			this.pandx.Controls.Add(this.label1);
			this.pandx.Font = null;
			this.hlp.SetHelpKeyword(this.pandx, null);
			this.hlp.SetHelpNavigator(this.pandx, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("pandx.HelpNavigator"))));
			this.hlp.SetHelpString(this.pandx, null);
			this.pandx.Name = "pandx";
			this.hlp.SetShowHelp(this.pandx, ((bool)(resources.GetObject("pandx.ShowHelp"))));
			this.tltHelp.SetToolTip(this.pandx, resources.GetString("pandx.ToolTip"));
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this.picSponsor);
			this.panel1.Font = null;
			this.hlp.SetHelpKeyword(this.panel1, null);
			this.hlp.SetHelpNavigator(this.panel1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panel1.HelpNavigator"))));
			this.hlp.SetHelpString(this.panel1, null);
			this.panel1.Name = "panel1";
			this.hlp.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
			this.tltHelp.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.label3.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label3.ForeColor = System.Drawing.Color.White;
			this.hlp.SetHelpKeyword(this.label3, null);
			this.hlp.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
			this.hlp.SetHelpString(this.label3, null);
			this.label3.Name = "label3";
			this.hlp.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
			this.tltHelp.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
			// 
			// splitter3
			// 
			this.splitter3.AccessibleDescription = null;
			this.splitter3.AccessibleName = null;
			resources.ApplyResources(this.splitter3, "splitter3");
			this.splitter3.BackgroundImage = null;
			this.splitter3.Font = null;
			this.hlp.SetHelpKeyword(this.splitter3, null);
			this.hlp.SetHelpNavigator(this.splitter3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitter3.HelpNavigator"))));
			this.hlp.SetHelpString(this.splitter3, null);
			this.splitter3.Name = "splitter3";
			this.hlp.SetShowHelp(this.splitter3, ((bool)(resources.GetObject("splitter3.ShowHelp"))));
			this.splitter3.TabStop = false;
			this.tltHelp.SetToolTip(this.splitter3, resources.GetString("splitter3.ToolTip"));
			// 
			// lswTrasformation
			// 
			this.lswTrasformation.AccessibleDescription = null;
			this.lswTrasformation.AccessibleName = null;
			resources.ApplyResources(this.lswTrasformation, "lswTrasformation");
			this.lswTrasformation.BackgroundImage = null;
			this.lswTrasformation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lswTrasformation.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeader15,
																								this.columnHeader10,
																								this.columnHeader9,
																								this.columnHeader6,
																								this.columnHeader7,
																								this.columnHeader8});
			this.lswTrasformation.Font = null;
			this.lswTrasformation.FullRowSelect = true;
			this.lswTrasformation.GridLines = true;
			this.lswTrasformation.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.hlp.SetHelpKeyword(this.lswTrasformation, null);
			this.hlp.SetHelpNavigator(this.lswTrasformation, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lswTrasformation.HelpNavigator"))));
			this.hlp.SetHelpString(this.lswTrasformation, null);
			this.lswTrasformation.HideSelection = false;
			this.lswTrasformation.MultiSelect = false;
			this.lswTrasformation.Name = "lswTrasformation";
			this.hlp.SetShowHelp(this.lswTrasformation, ((bool)(resources.GetObject("lswTrasformation.ShowHelp"))));
			this.tltHelp.SetToolTip(this.lswTrasformation, resources.GetString("lswTrasformation.ToolTip"));
			this.lswTrasformation.UseCompatibleStateImageBehavior = false;
			this.lswTrasformation.View = System.Windows.Forms.View.Details;
			this.lswTrasformation.DoubleClick += new System.EventHandler(this.lswTrasformation_DoubleClick);
			// 
			// columnHeader15
			// 
			resources.ApplyResources(this.columnHeader15, "columnHeader15");
			// 
			// columnHeader10
			// 
			resources.ApplyResources(this.columnHeader10, "columnHeader10");
			// 
			// columnHeader9
			// 
			resources.ApplyResources(this.columnHeader9, "columnHeader9");
			// 
			// columnHeader6
			// 
			resources.ApplyResources(this.columnHeader6, "columnHeader6");
			// 
			// columnHeader7
			// 
			resources.ApplyResources(this.columnHeader7, "columnHeader7");
			// 
			// columnHeader8
			// 
			resources.ApplyResources(this.columnHeader8, "columnHeader8");
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label2.ForeColor = System.Drawing.Color.White;
			this.hlp.SetHelpKeyword(this.label2, null);
			this.hlp.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
			this.hlp.SetHelpString(this.label2, null);
			this.label2.Name = "label2";
			this.hlp.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
			this.tltHelp.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
			// 
			// splitter2
			// 
			this.splitter2.AccessibleDescription = null;
			this.splitter2.AccessibleName = null;
			resources.ApplyResources(this.splitter2, "splitter2");
			this.splitter2.BackgroundImage = null;
			this.splitter2.Font = null;
			this.hlp.SetHelpKeyword(this.splitter2, null);
			this.hlp.SetHelpNavigator(this.splitter2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("splitter2.HelpNavigator"))));
			this.hlp.SetHelpString(this.splitter2, null);
			this.splitter2.Name = "splitter2";
			this.hlp.SetShowHelp(this.splitter2, ((bool)(resources.GetObject("splitter2.ShowHelp"))));
			this.splitter2.TabStop = false;
			this.tltHelp.SetToolTip(this.splitter2, resources.GetString("splitter2.ToolTip"));
			// 
			// lswPoints
			// 
			this.lswPoints.AccessibleDescription = null;
			this.lswPoints.AccessibleName = null;
			resources.ApplyResources(this.lswPoints, "lswPoints");
			this.lswPoints.BackgroundImage = null;
			this.lswPoints.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lswPoints.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader14,
																						this.columnHeader1,
																						this.columnHeader2,
																						this.columnHeader3,
																						this.columnHeader4,
																						this.columnHeader11,
																						this.columnHeader13,
																						this.columnHeader12});
			this.lswPoints.Font = null;
			this.lswPoints.ForeColor = System.Drawing.Color.Black;
			this.lswPoints.FullRowSelect = true;
			this.lswPoints.GridLines = true;
			this.lswPoints.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.hlp.SetHelpKeyword(this.lswPoints, null);
			this.hlp.SetHelpNavigator(this.lswPoints, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lswPoints.HelpNavigator"))));
			this.hlp.SetHelpString(this.lswPoints, null);
			this.lswPoints.HideSelection = false;
			this.lswPoints.MultiSelect = false;
			this.lswPoints.Name = "lswPoints";
			this.hlp.SetShowHelp(this.lswPoints, ((bool)(resources.GetObject("lswPoints.ShowHelp"))));
			this.tltHelp.SetToolTip(this.lswPoints, resources.GetString("lswPoints.ToolTip"));
			this.lswPoints.UseCompatibleStateImageBehavior = false;
			this.lswPoints.View = System.Windows.Forms.View.Details;
			this.lswPoints.DoubleClick += new System.EventHandler(this.lswPoints_DoubleClick);
			// 
			// columnHeader14
			// 
			resources.ApplyResources(this.columnHeader14, "columnHeader14");
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// columnHeader4
			// 
			resources.ApplyResources(this.columnHeader4, "columnHeader4");
			// 
			// columnHeader11
			// 
			resources.ApplyResources(this.columnHeader11, "columnHeader11");
			// 
			// columnHeader13
			// 
			resources.ApplyResources(this.columnHeader13, "columnHeader13");
			// 
			// columnHeader12
			// 
			resources.ApplyResources(this.columnHeader12, "columnHeader12");
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.LightSteelBlue;
			this.label1.ForeColor = System.Drawing.Color.White;
			this.hlp.SetHelpKeyword(this.label1, null);
			this.hlp.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.hlp.SetHelpString(this.label1, null);
			this.label1.Name = "label1";
			this.hlp.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			this.tltHelp.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
			// 
			// stb
			// 
			this.stb.AccessibleDescription = null;
			this.stb.AccessibleName = null;
			resources.ApplyResources(this.stb, "stb");
			this.stb.BackgroundImage = null;
			this.stb.Font = null;
			this.hlp.SetHelpKeyword(this.stb, null);
			this.hlp.SetHelpNavigator(this.stb, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("stb.HelpNavigator"))));
			this.hlp.SetHelpString(this.stb, null);
			this.stb.Name = "stb";
			this.stb.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																					this.stbP,
																					this.stbVals,
																					this.stbPoint,
																					this.stbTransf,
																					this.stbMessage});
			this.hlp.SetShowHelp(this.stb, ((bool)(resources.GetObject("stb.ShowHelp"))));
			this.stb.ShowPanels = true;
			this.tltHelp.SetToolTip(this.stb, resources.GetString("stb.ToolTip"));
			// 
			// stbP
			// 
			resources.ApplyResources(this.stbP, "stbP");
			// 
			// stbVals
			// 
			resources.ApplyResources(this.stbVals, "stbVals");
			// 
			// stbPoint
			// 
			resources.ApplyResources(this.stbPoint, "stbPoint");
			// 
			// stbTransf
			// 
			resources.ApplyResources(this.stbTransf, "stbTransf");
			// 
			// stbMessage
			// 
			resources.ApplyResources(this.stbMessage, "stbMessage");
			this.stbMessage.Icon = null;
			// 
			// imlsponsor
			// 
			this.imlsponsor.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlsponsor.ImageStream")));
			this.imlsponsor.TransparentColor = System.Drawing.Color.Purple;
			this.imlsponsor.Images.SetKeyName(0, "");
			// 
			// tmrEndApplication
			// 
			this.tmrEndApplication.Interval = 2000;
			// 
			// hlp
			// 
			resources.ApplyResources(this.hlp, "hlp");
			// 
			// mnu
			// 
			this.mnu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				this.m_mnuFile,
																				this.m_mnuChart,
																				this.m_mnuHelp});
			resources.ApplyResources(this.mnu, "mnu");
			// 
			// m_mnuFile
			// 
			resources.ApplyResources(this.m_mnuFile, "m_mnuFile");
			this.m_mnuFile.Index = 0;
			// 
			// m_mnuChart
			// 
			resources.ApplyResources(this.m_mnuChart, "m_mnuChart");
			this.m_mnuChart.Index = 1;
			// 
			// m_mnuHelp
			// 
			resources.ApplyResources(this.m_mnuHelp, "m_mnuHelp");
			this.m_mnuHelp.Index = 2;
			// 
			// imlmenu
			// 
			this.imlmenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlmenu.ImageStream")));
			this.imlmenu.TransparentColor = System.Drawing.Color.Purple;
			this.imlmenu.Images.SetKeyName(0, "");
			this.imlmenu.Images.SetKeyName(1, "");
			this.imlmenu.Images.SetKeyName(2, "");
			this.imlmenu.Images.SetKeyName(3, "");
			this.imlmenu.Images.SetKeyName(4, "");
			this.imlmenu.Images.SetKeyName(5, "");
			this.imlmenu.Images.SetKeyName(6, "");
			this.imlmenu.Images.SetKeyName(7, "");
			// 
			// psycro
			// 
			this.psycro.AccessibleDescription = null;
			this.psycro.AccessibleName = null;
			this.psycro.Altitude = 0F;
			resources.ApplyResources(this.psycro, "psycro");
			this.psycro.BackgroundImage = null;
			this.psycro.Font = null;
			this.hlp.SetHelpKeyword(this.psycro, null);
			this.hlp.SetHelpNavigator(this.psycro, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("psycro.HelpNavigator"))));
			this.hlp.SetHelpString(this.psycro, null);
			this.psycro.Name = "psycro";
			this.psycro.SelectedH = 0F;
			this.psycro.SelectedT = 0F;
			this.psycro.SelectedUR = 0F;
			this.psycro.SelectedX = 0F;
			this.hlp.SetShowHelp(this.psycro, ((bool)(resources.GetObject("psycro.ShowHelp"))));
			this.tltHelp.SetToolTip(this.psycro, resources.GetString("psycro.ToolTip"));
			// 
			// UIDiagram
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = null;
			this.Controls.Add(this.stb);
			this.Controls.Add(this.tlb);
			this.Controls.Add(this.pan);
			this.Font = null;
			this.hlp.SetHelpKeyword(this, null);
			this.hlp.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.hlp.SetHelpString(this, null);
			this.Menu = this.mnu;
			this.Name = "UIDiagram";
			this.hlp.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.tltHelp.SetToolTip(this, resources.GetString("$this.ToolTip"));
			((System.ComponentModel.ISupportInitialize)(this.picSponsor)).EndInit();
			this.panCenter.ResumeLayout(false);
			this.pan.ResumeLayout(false);
			this.pandx.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.stbP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stbVals)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stbPoint)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stbTransf)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stbMessage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Zeroes the temperature and humidity arrays of every point when reset is true; with false
		/// it does nothing, which is how SetAltitude calls it.
		/// </summary>
		public void Reset(bool reset)
		{
			if(reset)
			{
				for(int p=0;p<psycro.CurrentTs.Length;p++)
				{
					psycro.CurrentTs[p]=0;
					psycro.CurrentXs[p]=0;
				}
			}
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Prints the chart on the printer chosen in the dialog; print-to-file is turned off, and a
		/// fresh PrinterSettings is given as the starting choice.
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			PrintDialog print=new PrintDialog();
			print.AllowPrintToFile=false;
			print.PrinterSettings=new PrinterSettings();
			if(print.ShowDialog(this)==DialogResult.OK)
			{
				PrintDocument pd=new PrintDocument();
				pd.PrinterSettings=print.PrinterSettings;
				pd.PrintPage+=new PrintPageEventHandler(pd_PrintPage);
				pd.Print();
			}
		}

		/// <summary>
		/// Renders the chart across the whole page bounds; any exception is swallowed so a drawing
		/// error ends the job without a message. One page is always the whole output.
		/// </summary>
		private void pd_PrintPage(object sender, PrintPageEventArgs e)
		{
			try
			{
				psycro.PaintMe(e.Graphics,1,1,e.PageBounds.Width,e.PageBounds.Height,false,true);
				e.Graphics.TranslateTransform(e.MarginBounds.Left,e.MarginBounds.Top);
				e.Graphics.ScaleTransform(e.MarginBounds.Width/800f,e.MarginBounds.Height/600f);
				e.HasMorePages=false;
			}
			catch{}
		}

		/// <summary>
		/// Opens the point dialog only when the chart control has a selected air point, and
		/// rebuilds the lists only when the dialog returns OK.
		/// </summary>
		private void DefinePoint()
		{
			if(psycro.SelectedAirPoint!=null)
			{
				UIPoint uip=new UIPoint(this,psycro);
				if(uip.ShowDialog()==DialogResult.OK)
				{
					FillLists();
				}
			}
		}

		/// <summary>
		/// Modal transformation dialog on the shared chart control; the lists are refreshed only on
		/// OK.
		/// </summary>
		private void DefineTransformation()
		{
			UITransformation uit=new UITransformation(this,psycro);
			if(uit.ShowDialog()==DialogResult.OK)
			{
				FillLists();
			}
		}

		/// <summary>
		/// Modal mixing dialog; as with the other editors, lists refresh only on OK.
		/// </summary>
		private void DefineByMix()
		{
			UIMix uim=new UIMix(this,psycro);
			if(uim.ShowDialog()==DialogResult.OK)
			{
				FillLists();
			}
		}

		/// <summary>
		/// Starts the download on a named background thread so the window can show before the
		/// network request ends. The trial timer handler is attached here rather than in
		/// InitializeComponent, so it runs only for trial starts.
		/// </summary>
		private void Diagram_Load(object sender, System.EventArgs e)
		{
			if(ShowSponsor)
			{
				t=new System.Threading.Thread(new System.Threading.ThreadStart(loadsponsor));
				t.Name="LoadSponsor";
				t.Start();
			}
			if(startstring!="")
			{
				tmrEndApplication.Tick+=new EventHandler(tmrEndApplication_Tick);
				tmrEndApplication.Start();
			}
		}

		/// <summary>
		/// Runs on the UI thread through BeginInvoke from loadsponsor, with each argument a
		/// downloaded bitmap or null. Each null slot gets the placeholder image 0 from imlsponsor.
		/// A bitmap whose pixels (0,0) and (1,1) are both pure white and that is larger than 100 by
		/// 100 is stored as a clone; any other bitmap is stored as it is.
		/// </summary>
		private void loadimage(ref Bitmap bmp1,ref Bitmap bmp2,ref Bitmap bmp3,ref Bitmap bmp4)
		{
			// No connection shows a message in the status bar; with a connection and a purchase
			// dialog open, the dialog's price label is updated.
			if(internetconnection==false)
			{
				stbMessage.Text=App.String("NO_INTERNET_CONNECTION");
			}
			else if(m_UIBuy!=null)
			{
				m_UIBuy.lblPrice.Text=htmlistruction1+" €";
			}
			// caricamento dinamico delle immagini
			Bitmap bmp=null;
			try
			{
				if(bmp1!=null)
				{
					SponsorBitmap[0]=bmp1;
					bmp=SponsorBitmap[0];
					if(bmp.GetPixel(0,0).R==255)
						if(bmp.GetPixel(0,0).G==255)
							if(bmp.GetPixel(0,0).B==255)
								if(bmp.GetPixel(1,1).R==255)
									if(bmp.GetPixel(1,1).G==255)
										if(bmp.GetPixel(1,1).B==255)
											if(bmp.Width>100)
												if(bmp.Height>100)
											SponsorBitmap[0]=(Bitmap)bmp.Clone();

				}
				else
				{
					SponsorBitmap[0]=(Bitmap)imlsponsor.Images[0];
				}
				if(bmp2!=null)
				{
					SponsorBitmap[1]=bmp2;
					bmp=SponsorBitmap[1];
					if(bmp.GetPixel(0,0).R==255)
						if(bmp.GetPixel(0,0).G==255)
							if(bmp.GetPixel(0,0).B==255)
								if(bmp.GetPixel(1,1).R==255)
									if(bmp.GetPixel(1,1).G==255)
										if(bmp.GetPixel(1,1).B==255)
											if(bmp.Width>100)
												if(bmp.Height>100)
													SponsorBitmap[1]=(Bitmap)bmp.Clone();

				}
				else
				{
					SponsorBitmap[1]=(Bitmap)imlsponsor.Images[0];
				}
				if(bmp3!=null)
				{
					SponsorBitmap[2]=bmp3;
					bmp=SponsorBitmap[2];
					if(bmp.GetPixel(0,0).R==255)
						if(bmp.GetPixel(0,0).G==255)
							if(bmp.GetPixel(0,0).B==255)
								if(bmp.GetPixel(1,1).R==255)
									if(bmp.GetPixel(1,1).G==255)
										if(bmp.GetPixel(1,1).B==255)
											if(bmp.Width>100)
												if(bmp.Height>100)
													SponsorBitmap[2]=(Bitmap)bmp.Clone();

				}
				else
				{
					SponsorBitmap[2]=(Bitmap)imlsponsor.Images[0];
				}
				if(bmp4!=null)
				{
					SponsorBitmap[3]=bmp4;
					bmp=SponsorBitmap[3];
					if(bmp.GetPixel(0,0).R==255)
						if(bmp.GetPixel(0,0).G==255)
							if(bmp.GetPixel(0,0).B==255)
								if(bmp.GetPixel(1,1).R==255)
									if(bmp.GetPixel(1,1).G==255)
										if(bmp.GetPixel(1,1).B==255)
											if(bmp.Width>100)
												if(bmp.Height>100)
													SponsorBitmap[3]=(Bitmap)bmp.Clone();

				}
				else
				{
					SponsorBitmap[3]=(Bitmap)imlsponsor.Images[0];
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				// bmp is the last banner looked at; it is disposed only once no slot holds it.
				if(bmp!=null&&Array.IndexOf(SponsorBitmap,bmp)<0)
				{
					bmp.Dispose();
				}
			}
			// For example, an htmlVersion of 312 shows as 3.12: the first digit, a dot, then the
			// next two digits. A value with fewer than three digits throws inside Substring. The
			// catch leaves the message unchanged, but the update commands are still enabled.
			if(htmlVersion>App.Version)
			{
				try
				{
					stbMessage.Text=App.String("UPDATE_AVAILABLE")+" "+htmlVersion.ToString()[0]+"."+htmlVersion.ToString().Substring(1,2);
				}
				catch{}
				tlbUpdate.Enabled=true;
				m_mnuUpdate.Enabled=true;
			}
			else
			{
				m_mnuUpdate.Enabled=false;
				tlbUpdate.Enabled=false;
			}
			// The first banner is shown at once; tmr_Tick then sets the interval for the next
			// change and starts the timer.
			tmr_Tick(null,null);
			tmr.Start();			
		}

		/// <summary>
		/// Matches loadimage so BeginInvoke can pass the four-element object array as its
		/// arguments. The ref values are used only inside loadimage.
		/// </summary>
		delegate void loadimagedelegate(ref Bitmap bmp1,ref Bitmap bmp2,ref Bitmap bmp3,ref Bitmap bmp4);

		private void loadsponsor()
		{
			selectedsponsor=-1;
			object[] o=new object[4];
			Stream stnet = null;
			// Creates an HttpWebRequest for the specified URL. 
			System.Net.WebClient wc=null;
			HttpWebRequest myHttpWebRequest = null;
			// Sends the HttpWebRequest and waits for a response.
			HttpWebResponse myHttpWebResponse = null;
			// Gets the stream associated with the response.
			StreamReader sr = null;
			loadimagedelegate http = new loadimagedelegate(loadimage);
			htmlVersion=App.Version;
			htmlistruction1="19.00";
			htmlistruction2="";
			htmlistruction3="";
			SponsorImages[0]="";
			SponsorLink[0]="mailto:support@vendor.example";
			SponsorTime[0]=10;
			SponsorImages[1]="";
			SponsorLink[1]="mailto:support@vendor.example";
			SponsorTime[1]=10;
			SponsorImages[2]="";
			SponsorLink[2]="mailto:support@vendor.example";
			SponsorTime[2]=10;
			SponsorImages[3]="";
			SponsorLink[3]="mailto:support@vendor.example";
			SponsorTime[3]=10;
			try
			{			
				myHttpWebRequest = (HttpWebRequest)WebRequest.Create(App.String("SITE"));
				myHttpWebResponse =
					(HttpWebResponse)myHttpWebRequest.GetResponse();
				sr = new StreamReader(myHttpWebResponse.GetResponseStream());
				internetconnection=true;
				StringCollection s=new StringCollection();
				bool finished=false;
				// The descriptor's first five lines are skipped, so the list index 0 used below is
				// the sixth line of the response.
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				sr.ReadLine();
				while(!finished)
				{
					string str=sr.ReadLine();
					if(str!=null)
					{
						s.Add(str);
					}
					else
						finished=true;
				}
				sr.Close();
				myHttpWebResponse.Close();
				// Fewer than 16 lines or a non-numeric number throws here. Fields assigned before
				// that point keep the downloaded values, and the rest keep the defaults.
				htmlVersion=Convert.ToInt32(s[0]);
				htmlistruction1=s[1];
				htmlistruction2=s[2];
				htmlistruction3=s[3];
				SponsorImages[0]=s[4];
				SponsorLink[0]=s[5];
				SponsorTime[0]=Convert.ToInt32(s[6]);
				SponsorImages[1]=s[7];
				SponsorLink[1]=s[8];
				SponsorTime[1]=Convert.ToInt32(s[9]);
				SponsorImages[2]=s[10];
				SponsorLink[2]=s[11];
				SponsorTime[2]=Convert.ToInt32(s[12]);
				SponsorImages[3]=s[13];
				SponsorLink[3]=s[14];
				SponsorTime[3]=Convert.ToInt32(s[15]);
				stnet=null;
				try
				{
					// Images are fetched in slot order; the first failure ends this block, so
					// images already decoded are kept and later slots stay null.
					wc=new System.Net.WebClient();
					wc.Headers.Add("user-agent","Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.1.4322;)");
					if(SponsorImages[0]!="")
					{
						stnet = wc.OpenRead(SponsorImages[0]);
						o[0]=new Bitmap(stnet);
						stnet.Close();
					}
					if(SponsorImages[1]!="")
					{
						stnet = wc.OpenRead(SponsorImages[1]);
						o[1]=new Bitmap(stnet);
						stnet.Close();
					}
					if(SponsorImages[2]!="")
					{
						stnet = wc.OpenRead(SponsorImages[2]);
						o[2]=new Bitmap(stnet);
						stnet.Close();
					}
					if(SponsorImages[3]!="")
					{
						stnet = wc.OpenRead(SponsorImages[3]);
						o[3]=new Bitmap(stnet);
						stnet.Close();
					}
					wc.Dispose();
				}
				catch{}
				finally
				{
					if(stnet!=null)
						stnet.Close();
				}
				wc.Dispose();
				// BeginInvoke marshals the bitmaps to the UI thread, because loadimage touches
				// controls and the banner arrays that tmr_Tick reads.
				this.BeginInvoke(http,o);
			}				
			catch(Exception)
			{
				try
				{
					// The fallback still delivers the array, so the placeholders and the update
					// check run even without a connection. If the form handle no longer exists,
					// the call fails silently.
					this.BeginInvoke(http,o);
				}
				catch{}
			}
			finally
			{
				if(wc!=null)
				{
					wc.Dispose();
				}
				if(sr!=null)
				{
					sr.Close();
				}
				if(myHttpWebResponse!=null)
				{
					myHttpWebResponse.Close();
				}
				t=null;
			}
		}
		/// <summary>
		/// Gives the user a chance to save before the window goes, then ends any download still
		/// running.
		/// </summary>
		private void Diagram_Closing(object sender, CancelEventArgs e)
		{			
			CheckSave();
			// The download thread clears t when it ends, so it is read once.
			System.Threading.Thread download=t;
			if(download!=null)
			{
				download.Abort();
			}
		}


		/// <summary>
		/// Before the first banner tick selectedsponsor is -1, so the index throws and the catch
		/// makes the click do nothing.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				OpenSponsorLink(SponsorLink[selectedsponsor]);
			}
			catch{}
		}

		/// <summary>
		/// Only absolute http, https and mailto addresses are launched; any other text from the
		/// descriptor is ignored.
		/// </summary>
		private static void OpenSponsorLink(string s)
		{
			Uri uri;
			if(Uri.TryCreate(s,UriKind.Absolute,out uri)&&
				(uri.Scheme==Uri.UriSchemeHttp||uri.Scheme==Uri.UriSchemeHttps||uri.Scheme==Uri.UriSchemeMailto))
			{
				System.Diagnostics.Process.Start(uri.AbsoluteUri);
			}
		}
		/// <summary>
		/// Raised by the chart control when its selected point changes. Selecting the matching row
		/// also fires lswPoints_SelectedIndexChanged, which calls FillSelected again.
		/// </summary>
		void psycro_ChangePoint()
		{
			lswPoints.Items[psycro.SelectedPoint].Selected=true;
			FillSelected();
		}
		/// <summary>
		/// For example, an altitude of 250.4 shows as "250 m" followed by the control's pressure
		/// rounded to a whole kPa. The lists are then recomputed, since every derived value depends
		/// on pressure.
		/// </summary>
		public void SetAltitude(float newH)
		{
			psycro.Altitude=newH;
			stbP.Text=string.Format("{0:#0} m ({1:#0} kPa)",psycro.Altitude,psycro.P);
			Reset(false);
			psycro.Invalidate();
			FillLists();
		}

		/// <summary>
		/// Opens the link of the banner now shown; before the first rotation the index is -1, and
		/// the catch turns the click into nothing.
		/// </summary>
		private void picSponsor_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenSponsorLink(SponsorLink[selectedsponsor]);
			}
			catch{}
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenSponsorLink(SponsorLink[selectedsponsor]);
			}
			catch{}
		}

		/// <summary>
		/// Advances to the next slot: from 3 back to 0, otherwise up by one, so the first call
		/// moves -1 to 0. An empty image URL shows the placeholder, and a non-null slot bitmap then
		/// takes its place. For example, 10 seconds gives a 10000 ms interval. A value of 0 or less
		/// makes Interval throw, and the timer restarts with its previous interval.
		/// </summary>
		private void tmr_Tick(object sender, System.EventArgs e)
		{
			tmr.Stop();
			try
			{
				if(selectedsponsor==3)
				{
					selectedsponsor=0;
				}
				else
				{
					selectedsponsor++;
				}
				if(SponsorImages[selectedsponsor]=="")
				{
					picSponsor.Image=imlsponsor.Images[0];
				}
				if(SponsorBitmap[selectedsponsor]!=null)
				{
					picSponsor.Image=SponsorBitmap[selectedsponsor];
				}
				tmr.Interval=SponsorTime[selectedsponsor]*1000;
			}
			catch
			{
			}
			tmr.Start();
		}
		/// <summary>
		/// Builds the list rows once: one row per point and one row fewer for transformations. With
		/// four points, for example, the rows are T1-2, T2-3 and T3-4. Each takes the colour of its
		/// index from Psycro.TransfColors. The first row of each list is selected at the end, which
		/// also sets the control's selections through the change handlers.
		/// </summary>
		private void FillPoints()
		{
			for(int i=0;i<psycro.CurrentTs.Length;i++)
			{
				ListViewItem.ListViewSubItem[] arrsub = 
				{
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem()
				};
				arrsub[0].Text=(i+1).ToString();
				arrsub[0].ForeColor=Psycro.TransfColors[i];
				arrsub[1].ForeColor=Color.Black;
				ListViewItem lsvi = new ListViewItem(arrsub, 0);
				lswPoints.Items.Add(lsvi);
			}
			for(int i=0;i<psycro.CurrentTs.Length-1;i++)
			{
				ListViewItem.ListViewSubItem[] arrsub = 
				{
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
					new ListViewItem.ListViewSubItem(),
				};
				arrsub[0].Text="T"+(i+1).ToString()+"-"+(i+2).ToString();
				arrsub[0].ForeColor=Psycro.TransfColors[i];
				arrsub[1].ForeColor=Color.Black;
				ListViewItem lsvi = new ListViewItem(arrsub, 0);
				lswTrasformation.Items.Add(lsvi);
			}
			FillLists();
			lswPoints.Items[0].Selected=true;
			lswTrasformation.Items[0].Selected=true;
		}
		
		/// <summary>
		/// Rewrites the window title and every row from the control's arrays. Point rows show
		/// temperature, humidity ratio, relative humidity, enthalpy, specific volume, wet-bulb and
		/// dew point. Transformation row i shows the flow Qs[i], the power between points i and
		/// i+1, and the differences of T, X and H between them. The chart's AirPoints and
		/// AirTransformations must hold at least as many entries as there are rows.
		/// </summary>
		public void FillLists()
		{
			// An empty chart name means the chart has never been saved; SaveChart and CheckSave
			// test the same condition.
			if(psycro.Chart.Name=="")
			{
				this.Text=App.String("TITLE")+" - ["+App.String("UNTITLED")+"]";
			}
			else
			{
				this.Text=App.String("TITLE")+" - ["+psycro.Chart.Name+"]";
			}
			for(int i=0;i<lswPoints.Items.Count;i++)
			{
				lswPoints.Items[i].ForeColor=((AirPoint)psycro.Chart.AirPoints[i]).PointColor;
				lswPoints.Items[i].SubItems[0].Text=((AirPoint)psycro.Chart.AirPoints[i]).CleanDescription();
				lswPoints.Items[i].SubItems[1].Text=String.Format("{0:#0.0}",psycro.CurrentTs[i]);
				lswPoints.Items[i].SubItems[2].Text=string.Format("{0:#0.00}",psycro.CurrentXs[i]);
				lswPoints.Items[i].SubItems[3].Text=string.Format("{0:#0.0}",psycro.CurrentURs[i]);
				lswPoints.Items[i].SubItems[4].Text=string.Format("{0:#0.00}",psycro.CurrentHs[i]);
				lswPoints.Items[i].SubItems[5].Text=string.Format("{0:#0.000}",psycro.v(psycro.CurrentTs[i],psycro.CurrentURs[i]));
				lswPoints.Items[i].SubItems[6].Text=string.Format("{0:#0.0}",psycro.tbu(psycro.CurrentTs[i],psycro.CurrentHs[i]));
				lswPoints.Items[i].SubItems[7].Text=string.Format("{0:#0.0}",psycro.tdew(psycro.CurrentTs[i],psycro.CurrentXs[i]));
			}
			for(int i=0;i<lswTrasformation.Items.Count;i++)
			{
				lswTrasformation.Items[i].ForeColor=((AirTrans)psycro.Chart.AirTransformations[i]).TransColor;
				lswTrasformation.Items[i].SubItems[0].Text=((AirTrans)psycro.Chart.AirTransformations[i]).CleanDescription();
				lswTrasformation.Items[i].SubItems[1].Text=String.Format("{0:#0}",psycro.Qs[i]);
				lswTrasformation.Items[i].SubItems[2].Text=string.Format("{0:#0.00}",psycro.Power(psycro.Qs[i],psycro.CurrentHs[i],psycro.CurrentTs[i],psycro.CurrentURs[i],psycro.CurrentHs[i+1],psycro.CurrentTs[i+1],psycro.CurrentURs[i+1]));
				lswTrasformation.Items[i].SubItems[3].Text=string.Format("{0:#0.0}",psycro.CurrentTs[i+1]-psycro.CurrentTs[i]);
				lswTrasformation.Items[i].SubItems[4].Text=string.Format("{0:#0.00}",psycro.CurrentXs[i+1]-psycro.CurrentXs[i]);
				lswTrasformation.Items[i].SubItems[5].Text=string.Format("{0:#0.00}",psycro.CurrentHs[i+1]-psycro.CurrentHs[i]);
			}
			FillSelected();
		}
		/// <summary>
		/// Refreshes only what the selected point touches: its own row, the transformation leaving
		/// it and the one entering it. A transformation row is rewritten only when both of its end
		/// points have non-zero T and X. SelectedPoint -1, the state LoadChart sets first, stops
		/// after the transformation status text.
		/// </summary>
		public void FillSelected()
		{
			int i;
			i=psycro.SelectedTrans;
				stbTransf.Text=((AirTrans)psycro.Chart.AirTransformations[i]).Description;
			i=psycro.SelectedPoint;
			if(i==-1)
				return;
			
			stbPoint.Text=((AirPoint)psycro.Chart.AirPoints[i]).Description;
			lswPoints.Items[i].ForeColor=((AirPoint)psycro.Chart.AirPoints[i]).PointColor;
			lswPoints.Items[i].SubItems[0].Text=((AirPoint)psycro.Chart.AirPoints[i]).CleanDescription();
			lswPoints.Items[i].SubItems[1].Text=String.Format("{0:#0.0}",psycro.CurrentTs[i]);
			lswPoints.Items[i].SubItems[2].Text=string.Format("{0:#0.00}",psycro.CurrentXs[i]);
			lswPoints.Items[i].SubItems[3].Text=string.Format("{0:#0.0}",psycro.CurrentURs[i]);
			lswPoints.Items[i].SubItems[4].Text=string.Format("{0:#0.00}",psycro.CurrentHs[i]);
			lswPoints.Items[i].SubItems[5].Text=string.Format("{0:#0.000}",psycro.v(psycro.CurrentTs[i],psycro.CurrentURs[i]));
			lswPoints.Items[i].SubItems[6].Text=string.Format("{0:#0.0}",psycro.tbu(psycro.CurrentTs[i],psycro.CurrentHs[i]));
			lswPoints.Items[i].SubItems[7].Text=string.Format("{0:#0.0}",psycro.tdew(psycro.CurrentTs[i],psycro.CurrentXs[i]));
			psycro_MoveMouseOnChart(psycro.CurrentTs[i],psycro.CurrentXs[i],psycro.CurrentURs[i],psycro.CurrentHs[i]);
			// Transformation i runs from point i to point i+1, so i below the transformation count
			// ensures index i+1 exists.
			if(i<lswTrasformation.Items.Count)
			{
				if(psycro.CurrentTs[i]!=0&&psycro.CurrentXs[i]!=0&&psycro.CurrentTs[i+1]!=0&&psycro.CurrentXs[i+1]!=0)
				{
					lswTrasformation.Items[i].ForeColor=((AirTrans)psycro.Chart.AirTransformations[i]).TransColor;
					lswTrasformation.Items[i].SubItems[0].Text=((AirTrans)psycro.Chart.AirTransformations[i]).CleanDescription();
					lswTrasformation.Items[i].SubItems[2].Text=string.Format("{0:#0.00}",psycro.Power(psycro.Qs[i],psycro.CurrentHs[i],psycro.CurrentTs[i],psycro.CurrentURs[i],psycro.CurrentHs[i+1],psycro.CurrentTs[i+1],psycro.CurrentURs[i+1]));
					lswTrasformation.Items[i].SubItems[3].Text=string.Format("{0:#0.0}",psycro.CurrentTs[i+1]-psycro.CurrentTs[i]);
					lswTrasformation.Items[i].SubItems[4].Text=string.Format("{0:#0.00}",psycro.CurrentXs[i+1]-psycro.CurrentXs[i]);
					lswTrasformation.Items[i].SubItems[5].Text=string.Format("{0:#0.00}",psycro.CurrentHs[i+1]-psycro.CurrentHs[i]);
				}
			}
			// Transformation i-1 ends at the selected point; i>0 keeps the index in range.
			if(i>0&&psycro.CurrentTs[i]!=0&&psycro.CurrentXs[i]!=0&&psycro.CurrentTs[i-1]!=0&&psycro.CurrentXs[i-1]!=0)
			{
				lswTrasformation.Items[i-1].ForeColor=((AirTrans)psycro.Chart.AirTransformations[i-1]).TransColor;
				lswTrasformation.Items[i-1].SubItems[0].Text=((AirTrans)psycro.Chart.AirTransformations[i-1]).CleanDescription();
				lswTrasformation.Items[i-1].SubItems[2].Text=string.Format("{0:#0.00}",psycro.Power(psycro.Qs[i-1],psycro.CurrentHs[i-1],psycro.CurrentTs[i-1],psycro.CurrentURs[i-1],psycro.CurrentHs[i],psycro.CurrentTs[i],psycro.CurrentURs[i]));
				lswTrasformation.Items[i-1].SubItems[3].Text=string.Format("{0:#0.0}",psycro.CurrentTs[i]-psycro.CurrentTs[i-1]);
				lswTrasformation.Items[i-1].SubItems[4].Text=string.Format("{0:#0.00}",psycro.CurrentXs[i]-psycro.CurrentXs[i-1]);
				lswTrasformation.Items[i-1].SubItems[5].Text=string.Format("{0:#0.00}",psycro.CurrentHs[i]-psycro.CurrentHs[i-1]);
			}
		}

		/// <summary>
		/// Copies the list selection into the chart control, which FillSelected and the arrow keys
		/// then use.
		/// </summary>
		private void lswPoints_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lswPoints.SelectedItems.Count>0)
			{
				psycro.SelectedPoint=lswPoints.SelectedIndices[0];
				FillSelected();
			}
		}

		private void lswTrasformation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lswTrasformation.SelectedItems.Count>0)
			{
				psycro.SelectedTrans=lswTrasformation.SelectedIndices[0];
				FillSelected();
			}
		}

		/// <summary>
		/// When a middle point n is checked, point n+1 is placed on the line from point n-1 toward
		/// point n, at the fraction Q2/(Q1+Q2) of their distance. For example, with Q1=Q2=1000,
		/// point n-1 at (20, 5) and point n at (30, 10), the fraction is 0.5. The new point is (25,
		/// 7.5), the midpoint. Unchecking changes nothing, and the lists are not refilled here.
		/// </summary>
		private void lswPoints_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// The first and last points cannot be checked, because the calculation below reads
			// index n-1 and writes index n+1.
			if((e.Index==0||e.Index==psycro.CurrentTs.Length-1)&&e.NewValue==CheckState.Checked)
			{
				e.NewValue=CheckState.Unchecked;
				return;
			}
			if(e.NewValue==CheckState.Unchecked)
				return;
			int n=e.Index;
			double Q1=psycro.Qs[n-1];
			double Q2=psycro.Qs[n];
			double X1=psycro.CurrentXs[n-1];
			double X2=psycro.CurrentXs[n];
			double T1=psycro.CurrentTs[n-1];
			double T2=psycro.CurrentTs[n];
			double beta=System.Math.Atan2(X2-X1,T2-T1);
			double gamma=(Q2/(Q1+Q2))*System.Math.Sqrt((T2-T1)*(T2-T1)+(X2-X1)*(X2-X1));
			psycro.CurrentTs[n+1]=(float)(T1+gamma*System.Math.Cos(beta));
			psycro.CurrentXs[n+1]=(float)(X1+gamma*System.Math.Sin(beta));
			psycro.Invalidate();
		}
		
		/// <summary>
		/// Asks about saving the old chart before replacing it with an empty one at altitude 0.
		/// Then it zeroes all four arrays of every point and redraws.
		/// </summary>
		private void ClearAll()
		{
			CheckSave();
			psycro.Chart=new Chart();
			SetAltitude(0);
			for(int p=0;p<psycro.CurrentTs.Length;p++)
			{
				psycro.CurrentTs[p]=0;
				psycro.CurrentXs[p]=0;
				psycro.CurrentURs[p]=0;
				psycro.CurrentHs[p]=0;
			}
			psycro.Invalidate();
			FillLists();
			FillSelected();
		}
		/// <summary>
		/// Trial starts never prompt. An unnamed chart always prompts. Otherwise the current chart
		/// is serialized in memory and compared byte by byte with the saved file, and any
		/// difference in length or content prompts. A missing file is created empty by
		/// OpenOrCreate, so its length differs and the user is asked. Any exception leaves save
		/// false, so no question is asked.
		/// </summary>
		private void CheckSave()
		{
			if(startstring!="")
				return;
			bool save=false;
			if(psycro.Chart.Name=="")
			{
				save=true;
			}
			else
			{
				try
				{
					FileData ff=new FileData();
					ff.CopyFrom(psycro);
					MemoryStream ms=new MemoryStream();
					ms.Position=0;
					BinarySerializer b=new BinarySerializer();
					b.Serialize(ms,ff);
					ms.Position=0;
					byte[] buff1=new byte[ms.Length];
					ms.Read(buff1,0,(int)ms.Length);
					ms.Close();
					FileStream fs=new FileStream(psycro.Chart.FileName,FileMode.OpenOrCreate,FileAccess.ReadWrite);
					fs.Position=0;
					byte[] buff2=new byte[fs.Length];
					fs.Read(buff2,0,(int)fs.Length);
					fs.Close();
					if(buff1.Length!=buff2.Length)
					{
						save=true;
					}
					else
					{
						save=false;
						for(int v=0;v<buff1.Length;v++)
						{
							if(buff1[v]!=buff2[v])
							{
								save=true;
								break;
							}
						}
					}
				}
				catch{}
			}
			if(save)
			{
				DialogResult res=MessageBox.Show(string.Format(App.String("SAVE"),psycro.Chart.Name),App.String("CAPTION_SAVE"),MessageBoxButtons.YesNo,MessageBoxIcon.Question);
				if(res==DialogResult.Yes)
				{
					SaveChart(false);
				}
			}
		}

		private void exButton1_Click(object sender, System.EventArgs e)
		{
			psycro.SelectedT=0;
			psycro.SelectedX=0;
			psycro.Invalidate();
			FillSelected();
		}
		/// <summary>
		/// Arrow keys move the selected point: left and right by 0.1 in temperature, up and down by
		/// 0.01 in humidity ratio. The step is kept only if Fill accepts the new position when
		/// asked with false; for example, T 20.0 becomes 19.9 on Left. Fill is then called with
		/// true at the resulting position. Delete zeroes the point. Returning true consumes the
		/// key, so the focused list does not also move its selection.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, 
			System.Windows.Forms.Keys keyData)
		{
			if(keyData==Keys.Left)
			{
				if(psycro.Fill(psycro.SelectedT-0.1f,psycro.SelectedX,false))
				{
					psycro.SelectedT-=0.1f;
				}
				psycro.Fill(psycro.SelectedT,psycro.SelectedX,true);
				psycro.Invalidate();
				FillSelected();
				return true;
			}
			if(keyData==Keys.Right)
			{
				if(psycro.Fill(psycro.SelectedT+0.1f,psycro.SelectedX,false))
				{
					psycro.SelectedT+=0.1f;
				}
				psycro.Fill(psycro.SelectedT,psycro.SelectedX,true);
				psycro.Invalidate();
				FillSelected();
				return true;
			}
			if(keyData==Keys.Up)
			{
				if(psycro.Fill(psycro.SelectedT,psycro.SelectedX+0.01f,false))
				{
					psycro.SelectedX+=0.01f;
				}
				psycro.Fill(psycro.SelectedT,psycro.SelectedX,true);
				psycro.Invalidate();
				FillSelected();
				return true;
			}
			if(keyData==Keys.Down)
			{
				if(psycro.Fill(psycro.SelectedT,psycro.SelectedX-0.01f,false))
				{
					psycro.SelectedX-=0.01f;
				}
				psycro.Fill(psycro.SelectedT,psycro.SelectedX,true);
				psycro.Invalidate();
				FillSelected();
				return true;
			}
			if(keyData==Keys.Delete)
			{
				psycro.SelectedT=0;
				psycro.SelectedX=0;
				psycro.Invalidate();
				FillSelected();
				return true;
			}
			return base.ProcessCmdKey(ref msg,keyData);
		}

		/// <summary>
		/// Each tick blocks the UI thread for 3 seconds and then shows the purchase dialog modally.
		/// Cancel closes the window, ends any download and exits the application. Any other result
		/// reopens the dialog every 180000 ms, which is three minutes.
		/// </summary>
		private void tmrEndApplication_Tick(object sender, System.EventArgs e)
		{
			System.Threading.Thread.Sleep(3000);
			this.tmrEndApplication.Stop();
			m_UIBuy=new UIBuy(startstring,htmlistruction1);
			if(m_UIBuy.ShowDialog(this)==DialogResult.Cancel)
			{
				m_UIBuy=null;
				if(startstring!="")
				{
					Close();
					System.Threading.Thread download=t;
					if(download!=null)
					{
						download.Abort();
					}
					Application.Exit();
				}
			}
			else
			{
				m_UIBuy=null;
				tmrEndApplication.Interval=180000;
				tmrEndApplication.Start();
			}
		}

		private void psycro_Load(object sender, System.EventArgs e)
		{
		
		}


		/// <summary>
		/// The chosen filter index picks the format: 1 BMP, 2 JPEG, 3 GIF, 4 TIFF; any other index
		/// saves nothing. CreateBitmap is told whether this is a trial start.
		/// </summary>
		private void ExportChart()
		{
			SaveFileDialog save=new SaveFileDialog();
			save.DefaultExt=".jpg";
			save.Title=App.String("EXPORT_TO_IMAGE");
			save.FileName=psycro.Chart.Name;
			save.Filter=App.String("IMAGE_FILTER");
		
			if(save.ShowDialog(this)==DialogResult.OK)
			{
				Bitmap immagine=psycro.CreateBitmap(startstring!="");
				switch(save.FilterIndex)
				{
					case 1:
						immagine.Save(save.FileName,System.Drawing.Imaging.ImageFormat.Bmp);
						break;
					case 2:
						immagine.Save(save.FileName,System.Drawing.Imaging.ImageFormat.Jpeg);
						break;
					case 3:
						immagine.Save(save.FileName,System.Drawing.Imaging.ImageFormat.Gif);
						break;
					case 4:
						immagine.Save(save.FileName,System.Drawing.Imaging.ImageFormat.Tiff);
						break;
				}
				// Opens the saved image with the program associated with its extension. Where no
				// program can open it, the image stays saved and the chart stays open.
				try
				{
					System.Diagnostics.Process.Start(save.FileName);
				}
				catch{}
			}
		}
		/// <summary>
		/// Shows the save dialog when dialog is true, or when the chart has no name or no file
		/// name; cancelling it writes nothing. The chart's name becomes the file name without its
		/// extension, so "room.ari" gives the name "room". The file is always written to
		/// Chart.FileName, and FileMode.Create overwrites earlier contents. Write errors are
		/// reported in a message box.
		/// </summary>
		private void SaveChart(bool dialog)
		{			
			DialogResult res=DialogResult.OK;
			string filename=psycro.Chart.Name+".ari";
			if(dialog||psycro.Chart.Name==""||psycro.Chart.FileName=="")
			{
				SaveFileDialog save=new SaveFileDialog();
				save.DefaultExt=".ari";
				save.FileName=psycro.Chart.Name;
				if(psycro.Chart.Name=="")
					save.FileName=App.String("UNTITLED");
				save.Filter=App.String("DATA_FILTER");
				save.InitialDirectory =Application.StartupPath+"\\"+App.String("DATA_PATH");
				save.Title=App.String("SAVEAS");
				res=save.ShowDialog(this);
				if(res==DialogResult.OK)
				{
					filename=save.FileName;
					psycro.Chart.FileName=filename;
					psycro.Chart.Name=Path.GetFileNameWithoutExtension(filename);	
					FillLists();
				}
			}
			if(res==DialogResult.OK)
			{
				try
				{
					FileData ff=new FileData();
					ff.CopyFrom(psycro);
					filename=psycro.Chart.FileName;
					FileStream fs=new FileStream(filename,FileMode.Create,FileAccess.ReadWrite);
					fs.Position=0;
					BinarySerializer b=new BinarySerializer();
					b.Serialize(fs,ff);
					fs.Close();
					if(psycro.Chart.Name=="")
					{
						psycro.Chart.FileName=filename;
						psycro.Chart.Name=Path.GetFileNameWithoutExtension(filename);	
						FillLists();
					}
				}
				catch(Exception ex)
				{
					MessageBox.Show(this,ex.Message,App.String("CAPTION_SAVE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// Replaces the chart control's contents with a deserialized file. SelectedPoint is set to
		/// -1 and the selections are cleared first, so refreshes during loading stop early in
		/// FillSelected. SetAltitude then recomputes pressure and the lists for the loaded
		/// altitude. Any error is shown to the user, and the stream is closed in the finally block
		/// either way.
		/// </summary>
		private void LoadChart()
		{
			OpenFileDialog open=new OpenFileDialog();
			open.DefaultExt=".ari";
			open.FileName=psycro.Chart.Name;
			open.Filter=App.String("DATA_FILTER");
			open.InitialDirectory =Application.StartupPath+"\\"+App.String("DATA_PATH");
			open.Title=App.String("OPEN");
			if(open.ShowDialog(this)==DialogResult.OK)
			{
				FileStream fs=null;
				try
				{
					psycro.SelectedPoint=-1;
					lswPoints.SelectedItems.Clear();
					lswTrasformation.SelectedItems.Clear();
					string filename=open.FileName;
					fs=new FileStream(filename,FileMode.OpenOrCreate,FileAccess.ReadWrite);
					BinarySerializer b=new BinarySerializer();
					FileData ff=(FileData)b.Deserialize(fs);
					ff.CopyTo(psycro);
					psycro.Chart.FileName=filename;
					SetAltitude(psycro.Altitude);
					fs.Close();
					FillLists();
					psycro.Invalidate();
					// The first point is selected again, so the arrow keys have a point to move.
					psycro.SelectedPoint=0;
					lswPoints.Items[0].Selected=true;
				}
				catch(Exception ex)
				{
					MessageBox.Show(this,ex.Message,App.String("OPEN"),MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
				finally
				{
					if(fs!=null)
						fs.Close();
				}
			}
		}
		/// <summary>
		/// Builds the File, Chart and Help menus out of GraphicMenuItem objects that share two
		/// background colours. Images come from imlmenu by enum index. Update starts disabled until
		/// loadimage finds a newer version, and Pay now is visible only when startstring is "TR".
		/// </summary>
		private void CreateMainMenu()
		{
			GraphicMenuItem separator;
			Color backColorLeft=Color.FromArgb(230,230,230);
			Color backColorRight=Color.White;
			/****************************************************/
			/*** MENU: FILE                                   ***/
			/****************************************************/
			m_mnuNew							=new GraphicMenuItem(App.String("MENU_NEW"),imlmenu.Images[(int)mnuimages.NEW],SystemInformation.MenuFont);
			m_mnuNew.BackgroudColorLeft=backColorLeft;
			m_mnuNew.BackgroudColorRight=backColorRight;
			m_mnuFile.MenuItems 				.Add(m_mnuNew);			
			m_mnuNew.Click += new EventHandler(m_mnuNew_Click);
			m_mnuOpen							=new GraphicMenuItem(App.String("MENU_OPEN"),imlmenu.Images[(int)mnuimages.LOAD],SystemInformation.MenuFont);
			m_mnuOpen.BackgroudColorLeft=backColorLeft;
			m_mnuOpen.BackgroudColorRight=backColorRight;
			m_mnuFile.MenuItems 				.Add(m_mnuOpen);			
			m_mnuOpen.Click += new EventHandler(m_mnuOpen_Click);

			separator									=new GraphicMenuItem("-"		,null,SystemInformation.MenuFont);
			separator.BackgroudColorLeft=backColorLeft;
			separator.BackgroudColorRight=backColorRight;
			this.m_mnuFile.MenuItems				.Add(separator); //-------
			m_mnuSave							=new GraphicMenuItem(App.String("MENU_SAVE")			,imlmenu.Images[(int)mnuimages.SAVE],SystemInformation.MenuFont);
			m_mnuSave.BackgroudColorLeft=backColorLeft;
			m_mnuSave.BackgroudColorRight=backColorRight;
			this.m_mnuFile.MenuItems				.Add(m_mnuSave);			
			m_mnuSave.Click += new EventHandler(m_mnuSave_Click);
			m_mnuSaveAs							=new GraphicMenuItem(App.String("MENU_SAVEAS")			,null,SystemInformation.MenuFont);
			m_mnuSaveAs.BackgroudColorLeft=backColorLeft;
			m_mnuSaveAs.BackgroudColorRight=backColorRight;
			this.m_mnuFile.MenuItems				.Add(m_mnuSaveAs);		
			m_mnuSaveAs.Click += new EventHandler(m_mnuSaveAs_Click);
			m_mnuExportToImage					=new GraphicMenuItem(App.String("MENU_EXPORTTOIMAGE")	,null,SystemInformation.MenuFont);
			m_mnuExportToImage.BackgroudColorLeft=backColorLeft;
			m_mnuExportToImage.BackgroudColorRight=backColorRight;
			this.m_mnuFile.MenuItems				.Add(m_mnuExportToImage);
			m_mnuExportToImage.Click += new EventHandler(m_mnuExportToImage_Click);
			separator									=new GraphicMenuItem("-"		,null,SystemInformation.MenuFont);
			separator.BackgroudColorLeft=backColorLeft;
			separator.BackgroudColorRight=backColorRight;
			this.m_mnuFile.MenuItems				.Add(separator); //-------
			m_mnuExit							=new GraphicMenuItem(App.String("MENU_EXIT")			,null,SystemInformation.MenuFont);
			m_mnuExit.BackgroudColorLeft=backColorLeft;
			m_mnuExit.BackgroudColorRight=backColorRight;
			this.m_mnuFile.MenuItems				.Add(m_mnuExit);		
			m_mnuExit.Click += new EventHandler(m_mnuExit_Click);
			/****************************************************/
			/*** MENU: CHART                                  ***/
			/****************************************************/
			m_mnuChartProperties				=new GraphicMenuItem(App.String("MENU_CHARTPROPERTIES")	,imlmenu.Images[(int)mnuimages.CHART],SystemInformation.MenuFont);
			m_mnuChartProperties.BackgroudColorLeft=backColorLeft;
			m_mnuChartProperties.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems			 	.Add(m_mnuChartProperties);			
			m_mnuChartProperties.Click += new EventHandler(m_mnuChartProperties_Click);
			separator									=new GraphicMenuItem("-"		,null,SystemInformation.MenuFont);
			separator.BackgroudColorLeft=backColorLeft;
			separator.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems				.Add(separator); //-------
			m_mnuPointProperties				=new GraphicMenuItem(App.String("MENU_POINTPROPERTIES")	,imlmenu.Images[(int)mnuimages.POINT],SystemInformation.MenuFont);
			m_mnuPointProperties.BackgroudColorLeft=backColorLeft;
			m_mnuPointProperties.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems			 	.Add(m_mnuPointProperties);			
			m_mnuPointProperties.Click += new EventHandler(m_mnuPointProperties_Click);
			m_mnuTransProperties				=new GraphicMenuItem(App.String("MENU_TRANSPROPERTIES")	,imlmenu.Images[(int)mnuimages.TRANS],SystemInformation.MenuFont);
			m_mnuTransProperties.BackgroudColorLeft=backColorLeft;
			m_mnuTransProperties.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems			 	.Add(m_mnuTransProperties);			
			m_mnuTransProperties.Click += new EventHandler(m_mnuTransProperties_Click);
			separator									=new GraphicMenuItem("-"		,null,SystemInformation.MenuFont);
			separator.BackgroudColorLeft=backColorLeft;
			separator.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems				.Add(separator); //-------
			m_mnuDefineByMix					=new GraphicMenuItem(App.String("MENU_DEFINEBYMIX")		,null,SystemInformation.MenuFont);
			m_mnuDefineByMix.BackgroudColorLeft=backColorLeft;
			m_mnuDefineByMix.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems				.Add(m_mnuDefineByMix);
			m_mnuDefineByMix.Click += new EventHandler(m_mnuDefineByMix_Click);
			m_mnuHumi							=new GraphicMenuItem(App.String("MENU_HUMI")			,null,SystemInformation.MenuFont);
			m_mnuHumi.BackgroudColorLeft=backColorLeft;
			m_mnuHumi.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems				.Add(m_mnuHumi);		
			m_mnuHumi.Click += new EventHandler(m_mnuHumi_Click);
			m_mnuHeat							=new GraphicMenuItem(App.String("MENU_HEAT")			,null,SystemInformation.MenuFont);
			m_mnuHeat.BackgroudColorLeft=backColorLeft;
			m_mnuHeat.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems				.Add(m_mnuHeat);		
			m_mnuHeat.Click += new EventHandler(m_mnuHeat_Click);
			m_mnuCool							=new GraphicMenuItem(App.String("MENU_COOL")			,null,SystemInformation.MenuFont);
			m_mnuCool.BackgroudColorLeft=backColorLeft;
			m_mnuCool.BackgroudColorRight=backColorRight;
			this.m_mnuChart.MenuItems				.Add(m_mnuCool);		
			m_mnuCool.Click += new EventHandler(m_mnuCool_Click);
			/****************************************************/
			/*** MENU: HELP                                   ***/
			/****************************************************/ 
			m_mnuHelpMe							=new GraphicMenuItem(App.String("MENU_HELP") 	,imlmenu.Images[(int)mnuimages.HELP],SystemInformation.MenuFont);
			m_mnuHelpMe.BackgroudColorLeft=backColorLeft;
			m_mnuHelpMe.BackgroudColorRight=backColorRight;
			m_mnuHelp							.MenuItems.Add(m_mnuHelpMe);			
			m_mnuHelpMe.Click += new EventHandler(m_mnuHelpMe_Click);
			separator									=new GraphicMenuItem("-"		,null,SystemInformation.MenuFont);
			separator.BackgroudColorLeft=backColorLeft;
			separator.BackgroudColorRight=backColorRight;
			m_mnuHelp							.MenuItems.Add(separator); //-------
			m_mnuSupport						=new GraphicMenuItem(App.String("MENU_SUPPORT")			,null,SystemInformation.MenuFont);
			m_mnuSupport.BackgroudColorLeft=backColorLeft;
			m_mnuSupport.BackgroudColorRight=backColorRight;
			m_mnuHelp							.MenuItems.Add(m_mnuSupport);		
			m_mnuSupport.Click += new EventHandler(m_mnuSupport_Click);
			separator									=new GraphicMenuItem("-"		,null,SystemInformation.MenuFont);
			separator.BackgroudColorLeft=backColorLeft;
			separator.BackgroudColorRight=backColorRight;
			m_mnuHelp							.MenuItems.Add(separator); //-------
			m_mnuUpdate							=new GraphicMenuItem(App.String("MENU_UPDATE")			,imlmenu.Images[(int)mnuimages.UPDATE],SystemInformation.MenuFont);
			m_mnuUpdate.BackgroudColorLeft=backColorLeft;
			m_mnuUpdate.BackgroudColorRight=backColorRight;
			m_mnuUpdate.Enabled=false;
			m_mnuHelp							.MenuItems.Add(m_mnuUpdate);			
			m_mnuUpdate.Click += new EventHandler(m_mnuUpdate_Click);
			m_mnuPayNow=new GraphicMenuItem(App.String("MENU_PAYNOW"),null,SystemInformation.MenuFont);
			m_mnuPayNow.BackgroudColorLeft=backColorLeft;
			m_mnuPayNow.BackgroudColorRight=backColorRight;
			m_mnuPayNow.Visible=(startstring=="TR");
			this.m_mnuHelp.MenuItems.Add(m_mnuPayNow);
			m_mnuPayNow.Click +=new EventHandler(m_mnuPayNow_Click);
		}

		#region events

		/// <summary>
		/// Each toolbar button runs its menu item's PerformClick, so menu and toolbar share one
		/// handler each. Separators match no branch and do nothing.
		/// </summary>
		private void tlb_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button==tlbDefine)
			{
				m_mnuPointProperties.PerformClick();
			}
			else if(e.Button==tlbTransformation)
			{
				m_mnuTransProperties.PerformClick();
			}
			else if(e.Button==tlbMix)
			{
				m_mnuDefineByMix.PerformClick();
			}
			else if(e.Button==tlbHumi)
			{
				m_mnuHumi.PerformClick();
			}
			else if(e.Button==tlbHeat)
			{
				m_mnuHeat.PerformClick();
			}
			else if(e.Button==tlbCool)
			{
				m_mnuCool.PerformClick();
			}
			else if(e.Button==tlbSaveChart)
			{
				m_mnuSave.PerformClick();
			}
			else if(e.Button==tlbNew)
			{
				m_mnuNew.PerformClick();
			}
			else if(e.Button==tlbLoadChart)
			{
				m_mnuOpen.PerformClick();
			}
			else if(e.Button==tlbUpdate)
			{
				m_mnuUpdate.PerformClick();
			}
			else if(e.Button==tlbSetup)
			{
				m_mnuChartProperties.PerformClick();
			}
		}

		/// <summary>
		/// The chart control reports (0,0) for T and X when the mouse is outside the chart. That
		/// case shows the out-of-chart text and the No cursor.
		/// </summary>
		private void psycro_MoveMouseOnChart(float t,float x,float ur,float h)
		{
			if(t!=0||x!=0)
			{
				psycro.Cursor=Cursors.Cross;						
				stbVals.Text=string.Format("{0:#0.0} °C   {1:#0.00} g/kg   {2:#0.0} %",t,x,ur);
			}
			else
			{									
				psycro.Cursor=Cursors.No;
				stbVals.Text=App.String("OUT_OF_CHART");
			}
			stb.Invalidate();
		}

		/// <summary>
		/// Clearing the field lets the properties menu open a new window, and the setup button is
		/// enabled again.
		/// </summary>
		private void UIProperties_Closed(object sender, EventArgs e)
		{
			this.UIProperties=null;
			tlbSetup.Enabled=true;
		}

		/// <summary>
		/// A double-click routes through the toolbar handler as the define button, which opens the
		/// point dialog.
		/// </summary>
		private void lswPoints_DoubleClick(object sender, System.EventArgs e)
		{
			tlb_ButtonClick(this.tlb,new ToolBarButtonClickEventArgs(this.tlbDefine));
		}

		private void lswTrasformation_DoubleClick(object sender, System.EventArgs e)
		{
			tlb_ButtonClick(this.tlb,new ToolBarButtonClickEventArgs(this.tlbTransformation));
		}

		private void m_mnuNew_Click(object sender, System.EventArgs e)
		{
			ClearAll();
		}

		private void m_mnuOpen_Click(object sender, System.EventArgs e)
		{
			LoadChart();
		}

		/// <summary>
		/// Trial starts get a warning instead of a save; the same test guards Save as.
		/// </summary>
		private void m_mnuSave_Click(object sender, System.EventArgs e)
		{
			if(startstring=="")
			{
				SaveChart(false);
			}
			else
			{
				MessageBox.Show(this,App.String("TRIAL_VERSION_FUNCTION"),
					App.String("TRIAL_VERSIONA"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void m_mnuSaveAs_Click(object sender, System.EventArgs e)
		{
			if(startstring=="")
			{
				SaveChart(true);
			}
			else
			{
				MessageBox.Show(this,App.String("TRIAL_VERSION_FUNCTION"),
					App.String("TRIAL_VERSIONA"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
			}
		}

		private void m_mnuExportToImage_Click(object sender, System.EventArgs e)
		{
			ExportChart();
		}

		/// <summary>
		/// Close runs Diagram_Closing with its save prompt before the application exits.
		/// </summary>
		private void m_mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
			Application.Exit();
		}

		/// <summary>
		/// The properties window is modeless and only one is kept; while it is open the menu does
		/// nothing and the setup button stays disabled.
		/// </summary>
		private void m_mnuChartProperties_Click(object sender, System.EventArgs e)
		{
			if(UIProperties==null)
			{
				UIProperties=new UIProperties(this,psycro);
				UIProperties.Closed+=new EventHandler(UIProperties_Closed);
				if(!UIProperties.Visible)
				{
					UIProperties.Show();
				}
				tlbSetup.Enabled=false;
			}
		}

		private void m_mnuPointProperties_Click(object sender, System.EventArgs e)
		{
			DefinePoint();						
		}

		private void m_mnuTransProperties_Click(object sender, System.EventArgs e)
		{
			DefineTransformation();
		}

		private void m_mnuDefineByMix_Click(object sender, System.EventArgs e)
		{
			DefineByMix();
		}

		/// <summary>
		/// UIExchanger takes false for cooling and true for heating.
		/// </summary>
		private void m_mnuCool_Click(object sender, System.EventArgs e)
		{
			UIExchanger uiex=new UIExchanger(this,psycro,false);
			if(uiex.ShowDialog()==DialogResult.OK)
			{
				FillLists();
			}
		}

		private void m_mnuHumi_Click(object sender, System.EventArgs e)
		{
			UIHumi uih=new UIHumi(this,psycro);
			if(uih.ShowDialog()==DialogResult.OK)
			{
				FillLists();
			}
		}

		private void m_mnuHeat_Click(object sender, System.EventArgs e)
		{
			UIExchanger uiex=new UIExchanger(this,psycro,true);
			if(uiex.ShowDialog()==DialogResult.OK)
			{
				FillLists();
			}
		}

		/// <summary>
		/// Opens the default mail program on the support address.
		/// </summary>
		private void m_mnuSupport_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("mailto:support@vendor.example");
		}

		/// <summary>
		/// Launches whatever the UPDATE_SW string holds; the command is enabled only after
		/// loadimage finds a newer version.
		/// </summary>
		private void m_mnuUpdate_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(App.String("UPDATE_SW"));
		}

		private void m_mnuHelpMe_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this,hlp.HelpNamespace);
		}

		private void m_mnuAbout_Click(object sender, System.EventArgs e)
		{
		}
		/// <summary>
		/// Attached in m_mnuPayNow_Click for "EN" starts, so closing the purchase dialog also
		/// closes this window.
		/// </summary>
		private void UI_Closed(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Stops the trial timer while the purchase dialog is open. Cancel returns and leaves the
		/// timer stopped; any other result restarts it at three minutes.
		/// </summary>
		private void m_mnuPayNow_Click(object sender, System.EventArgs e)
		{
			this.tmrEndApplication.Stop();
			UIBuy buy=new UIBuy(startstring,htmlistruction1);			
			if(startstring=="EN")
			{
				buy.Closed +=new EventHandler(UI_Closed);
			}
			DialogResult r=buy.ShowDialog(this);
			if(r==DialogResult.Cancel)
			{
				return;
			}
			tmrEndApplication.Interval=180000;
			tmrEndApplication.Start();
		}
		#endregion
	}
}
