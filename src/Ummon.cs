/*
 * A Windows Forms window for building, loading, saving, training and testing a neural net against
 * a loaded trainer, with a text box that acts as a running log. Menu handlers replace the two
 * shared objects, the net and the trainer, and then call setStatusBarText and fillBoxTrain so the
 * status bar and sample list match them. Most actions first ask determineReadiness, which returns
 * an empty string when the needed objects exist and are valid and otherwise an error message to
 * show. Training runs on the UI thread; the phoneme train-all mode repeats it from a background
 * thread through Invoke until a stop flag is raised.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Text;

namespace Ummon
{
	/// <summary>
	/// Graphical interface to test/train a neural network.
	/// </summary>
	public class Ummon : System.Windows.Forms.Form
	{	
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// The current net and trainer; both start null, and handlers that need them check
		/// determineReadiness before touching them.
		/// </summary>
		private NNet net = null;
		private NTrainer ntrn = null;
		private System.Windows.Forms.MenuItem menuFileNew;
		private System.Windows.Forms.MenuItem menuFileOpen;
		private System.Windows.Forms.MenuItem menuFileSave;
		private System.Windows.Forms.MenuItem menuFileSaveAs;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.NumericUpDown nudTrainingSessions;
		private System.Windows.Forms.Button btnTrain;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.CheckedListBox boxTrain;
		private System.Windows.Forms.MenuItem menuFileExit;
		private System.Windows.Forms.SaveFileDialog dlg_SaveNNet;
		private System.Windows.Forms.OpenFileDialog dlg_OpenNNet;
		private System.Windows.Forms.OpenFileDialog dlg_LoadTrain;
		private System.Windows.Forms.SaveFileDialog dlg_DumpTrain;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel sbN_Inputs;
		private System.Windows.Forms.StatusBarPanel sbN_HiddenSize;
		private System.Windows.Forms.StatusBarPanel sbN_HiddenLayers;
		private System.Windows.Forms.StatusBarPanel sbT_Samples;
		private System.Windows.Forms.StatusBarPanel sbN_Outputs;
		private System.Windows.Forms.StatusBarPanel sb_TrainingProgress;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuHelpHelp;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.ContextMenu cmenuBoxTrain;
		private System.Windows.Forms.MenuItem cmbt_SelectAll;
		private System.Windows.Forms.MenuItem cmbt_UnselectAll;
		private System.Windows.Forms.MenuItem cmbt_InvertSelection;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuEditClearLog;
		private System.Windows.Forms.MenuItem menuEditSaveLog;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.SaveFileDialog dlg_SaveLog;
		private System.Windows.Forms.MenuItem menuTrainer;
		private System.Windows.Forms.MenuItem menuTrainSetEdit;
		private System.Windows.Forms.MenuItem menuTrainSetLoad;
		private System.Windows.Forms.MenuItem menuTrainSetDump;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuPhonemeTrainerLoad;
		private System.Windows.Forms.MenuItem menuPhonemeTrainAll;
		/// <summary>
		/// Shared between the UI thread and the train-all thread: isCycling is true while the
		/// repeat loop runs, and mustStopCycling asks both the loop and the session loop in
		/// btnTrain_Click to end early.
		/// </summary>
		private bool mustStopCycling = false;
		private bool isCycling = false;
		/// <summary>
		/// Multiline log window that every action appends its messages to; the Edit menu saves or
		/// clears it.
		/// </summary>
		private System.Windows.Forms.TextBox txtActs;
		/// <summary>
		/// Background thread started by the phoneme train-all menu item; it only calls back into
		/// the form through Invoke.
		/// </summary>
		private System.Threading.Thread trainAllThread = null;

		//-----------------------//
		private System.ComponentModel.Container components = null;

		//--constructors------------------------------------
		public Ummon()
		{
			// Builds all controls, menus and event hookups; nothing else is set up here, so net
			// and trainer stay null until the user creates or loads them.
			InitializeComponent();
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// The STAThread attribute gives the message loop the single-threaded apartment that
			// Windows Forms and its common dialogs expect.
			Application.Run(new Ummon());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
				if (components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Ummon));
			this.txtActs = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileNew = new System.Windows.Forms.MenuItem();
			this.menuFileOpen = new System.Windows.Forms.MenuItem();
			this.menuFileSave = new System.Windows.Forms.MenuItem();
			this.menuFileSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuFileExit = new System.Windows.Forms.MenuItem();
			this.menuTrainer = new System.Windows.Forms.MenuItem();
			this.menuTrainSetLoad = new System.Windows.Forms.MenuItem();
			this.menuTrainSetDump = new System.Windows.Forms.MenuItem();
			this.menuTrainSetEdit = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuPhonemeTrainerLoad = new System.Windows.Forms.MenuItem();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuEditSaveLog = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuEditClearLog = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.dlg_SaveNNet = new System.Windows.Forms.SaveFileDialog();
			this.dlg_OpenNNet = new System.Windows.Forms.OpenFileDialog();
			this.nudTrainingSessions = new System.Windows.Forms.NumericUpDown();
			this.btnTrain = new System.Windows.Forms.Button();
			this.btnTest = new System.Windows.Forms.Button();
			this.boxTrain = new System.Windows.Forms.CheckedListBox();
			this.cmenuBoxTrain = new System.Windows.Forms.ContextMenu();
			this.cmbt_SelectAll = new System.Windows.Forms.MenuItem();
			this.cmbt_UnselectAll = new System.Windows.Forms.MenuItem();
			this.cmbt_InvertSelection = new System.Windows.Forms.MenuItem();
			this.dlg_LoadTrain = new System.Windows.Forms.OpenFileDialog();
			this.dlg_DumpTrain = new System.Windows.Forms.SaveFileDialog();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.sbN_Inputs = new System.Windows.Forms.StatusBarPanel();
			this.sbN_Outputs = new System.Windows.Forms.StatusBarPanel();
			this.sbN_HiddenSize = new System.Windows.Forms.StatusBarPanel();
			this.sbN_HiddenLayers = new System.Windows.Forms.StatusBarPanel();
			this.sbT_Samples = new System.Windows.Forms.StatusBarPanel();
			this.sb_TrainingProgress = new System.Windows.Forms.StatusBarPanel();
			this.dlg_SaveLog = new System.Windows.Forms.SaveFileDialog();
			this.menuPhonemeTrainAll = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.nudTrainingSessions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_Inputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_Outputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_HiddenSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_HiddenLayers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sbT_Samples)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sb_TrainingProgress)).BeginInit();
			this.SuspendLayout();
			// 
			// txtActs
			// 
			this.txtActs.AcceptsReturn = true;
			this.txtActs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtActs.Location = new System.Drawing.Point(168, 8);
			this.txtActs.Multiline = true;
			this.txtActs.Name = "txtActs";
			this.txtActs.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtActs.Size = new System.Drawing.Size(552, 472);
			this.txtActs.TabIndex = 0;
			this.txtActs.Text = "";
			this.txtActs.WordWrap = false;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuFile,
				this.menuTrainer,
				this.menuEdit,
				this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuFileNew,
				this.menuFileOpen,
				this.menuFileSave,
				this.menuFileSaveAs,
				this.menuItem3,
				this.menuFileExit});
			this.menuFile.Text = "File";
			// 
			// menuFileNew
			// 
			this.menuFileNew.Index = 0;
			this.menuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuFileNew.Text = "New Net";
			this.menuFileNew.Click += new System.EventHandler(this.menuFileNew_Click);
			// 
			// menuFileOpen
			// 
			this.menuFileOpen.Index = 1;
			this.menuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuFileOpen.Text = "Open Net";
			this.menuFileOpen.Click += new System.EventHandler(this.menuFileOpen_Click);
			// 
			// menuFileSave
			// 
			this.menuFileSave.Index = 2;
			this.menuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuFileSave.Text = "Save Net";
			this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
			// 
			// menuFileSaveAs
			// 
			this.menuFileSaveAs.Index = 3;
			this.menuFileSaveAs.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
			this.menuFileSaveAs.Text = "Save Net As";
			this.menuFileSaveAs.Click += new System.EventHandler(this.menuFileSaveAs_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 4;
			this.menuItem3.Text = "-";
			// 
			// menuFileExit
			// 
			this.menuFileExit.Index = 5;
			this.menuFileExit.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuFileExit.Text = "Exit";
			this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// menuTrainer
			// 
			this.menuTrainer.Index = 1;
			this.menuTrainer.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuTrainSetLoad,
				this.menuTrainSetDump,
				this.menuTrainSetEdit,
				this.menuItem1,
				this.menuPhonemeTrainerLoad,
				this.menuPhonemeTrainAll});
			this.menuTrainer.Text = "Trainer";
			// 
			// menuTrainSetLoad
			// 
			this.menuTrainSetLoad.Index = 0;
			this.menuTrainSetLoad.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
			this.menuTrainSetLoad.Text = "Train Set Load";
			this.menuTrainSetLoad.Click += new System.EventHandler(this.menuTrainSetLoad_Click);
			// 
			// menuTrainSetDump
			// 
			this.menuTrainSetDump.Enabled = false;
			this.menuTrainSetDump.Index = 1;
			this.menuTrainSetDump.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.menuTrainSetDump.Text = "Train Set Dump As";
			this.menuTrainSetDump.Click += new System.EventHandler(this.menuTrainSetDump_Click);
			// 
			// menuTrainSetEdit
			// 
			this.menuTrainSetEdit.Index = 2;
			this.menuTrainSetEdit.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
			this.menuTrainSetEdit.Text = "Train Set Editor";
			this.menuTrainSetEdit.Click += new System.EventHandler(this.menuTrainSetEdit_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 3;
			this.menuItem1.Text = "-";
			// 
			// menuPhonemeTrainerLoad
			// 
			this.menuPhonemeTrainerLoad.Index = 4;
			this.menuPhonemeTrainerLoad.Shortcut = System.Windows.Forms.Shortcut.CtrlH;
			this.menuPhonemeTrainerLoad.Text = "Phoneme Trainer Load";
			this.menuPhonemeTrainerLoad.Click += new System.EventHandler(this.menuPhonemeTrainerLoad_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 2;
			this.menuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuEditSaveLog,
				this.menuItem4,
				this.menuEditClearLog});
			this.menuEdit.Text = "Edit";
			// 
			// menuEditSaveLog
			// 
			this.menuEditSaveLog.Index = 0;
			this.menuEditSaveLog.Text = "Save Log";
			this.menuEditSaveLog.Click += new System.EventHandler(this.menuEditSaveLog_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			// 
			// menuEditClearLog
			// 
			this.menuEditClearLog.Index = 2;
			this.menuEditClearLog.Text = "Clear Log";
			this.menuEditClearLog.Click += new System.EventHandler(this.menuEditClearLog_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 3;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuHelpHelp,
				this.menuHelpAbout});
			this.menuHelp.Text = "Help";
			// 
			// menuHelpHelp
			// 
			this.menuHelpHelp.Index = 0;
			this.menuHelpHelp.Text = "Help";
			this.menuHelpHelp.Click += new System.EventHandler(this.menuHelpHelp_Click);
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 1;
			this.menuHelpAbout.Text = "About";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// dlg_SaveNNet
			// 
			this.dlg_SaveNNet.DefaultExt = "xml";
			this.dlg_SaveNNet.FileName = "Neural Net.xml";
			this.dlg_SaveNNet.Filter = "XML Files (*.xml)|*.xml";
			this.dlg_SaveNNet.InitialDirectory = ".";
			this.dlg_SaveNNet.Title = "Save NNet to XML";
			// 
			// dlg_OpenNNet
			// 
			this.dlg_OpenNNet.DefaultExt = "xml";
			this.dlg_OpenNNet.FileName = "Neural Net.xml";
			this.dlg_OpenNNet.Filter = "XML Files (*.xml)|*.xml";
			this.dlg_OpenNNet.InitialDirectory = ".";
			this.dlg_OpenNNet.Title = "Restore XML to NNet";
			// 
			// nudTrainingSessions
			// 
			this.nudTrainingSessions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.nudTrainingSessions.Increment = new System.Decimal(new int[] {
				100,
				0,
				0,
				0});
			this.nudTrainingSessions.Location = new System.Drawing.Point(8, 424);
			this.nudTrainingSessions.Maximum = new System.Decimal(new int[] {
				1000000,
				0,
				0,
				0});
			this.nudTrainingSessions.Name = "nudTrainingSessions";
			this.nudTrainingSessions.Size = new System.Drawing.Size(72, 20);
			this.nudTrainingSessions.TabIndex = 1;
			this.nudTrainingSessions.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudTrainingSessions.ThousandsSeparator = true;
			this.nudTrainingSessions.Value = new System.Decimal(new int[] {
				100,
				0,
				0,
				0});
			// 
			// btnTrain
			// 
			this.btnTrain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnTrain.Location = new System.Drawing.Point(88, 424);
			this.btnTrain.Name = "btnTrain";
			this.btnTrain.Size = new System.Drawing.Size(64, 24);
			this.btnTrain.TabIndex = 2;
			this.btnTrain.Text = "Train";
			this.btnTrain.Click += new System.EventHandler(this.btnTrain_Click);
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnTest.Location = new System.Drawing.Point(88, 456);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(64, 23);
			this.btnTest.TabIndex = 3;
			this.btnTest.Text = "Test";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// boxTrain
			// 
			this.boxTrain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.boxTrain.CheckOnClick = true;
			this.boxTrain.ContextMenu = this.cmenuBoxTrain;
			this.boxTrain.Location = new System.Drawing.Point(8, 8);
			this.boxTrain.Name = "boxTrain";
			this.boxTrain.ScrollAlwaysVisible = true;
			this.boxTrain.Size = new System.Drawing.Size(152, 409);
			this.boxTrain.TabIndex = 4;
			this.boxTrain.ThreeDCheckBoxes = true;
			this.boxTrain.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.boxTrain_ItemCheck);
			// 
			// cmenuBoxTrain
			// 
			this.cmenuBoxTrain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.cmbt_SelectAll,
				this.cmbt_UnselectAll,
				this.cmbt_InvertSelection});
			this.cmenuBoxTrain.Popup += new System.EventHandler(this.cmenuBoxTrain_Popup);
			// 
			// cmbt_SelectAll
			// 
			this.cmbt_SelectAll.Index = 0;
			this.cmbt_SelectAll.Text = "Select All";
			this.cmbt_SelectAll.Click += new System.EventHandler(this.cmbt_SelectAll_Click);
			// 
			// cmbt_UnselectAll
			// 
			this.cmbt_UnselectAll.Index = 1;
			this.cmbt_UnselectAll.Text = "Unselect All";
			this.cmbt_UnselectAll.Click += new System.EventHandler(this.cmbt_UnselectAll_Click);
			// 
			// cmbt_InvertSelection
			// 
			this.cmbt_InvertSelection.Index = 2;
			this.cmbt_InvertSelection.Text = "Invert Selection";
			this.cmbt_InvertSelection.Click += new System.EventHandler(this.cmbt_InvertSelection_Click);
			// 
			// dlg_LoadTrain
			// 
			this.dlg_LoadTrain.DefaultExt = "xml";
			this.dlg_LoadTrain.FileName = "NSetTrainer.xml";
			this.dlg_LoadTrain.Filter = "XML Files (*.xml)|*.xml";
			this.dlg_LoadTrain.InitialDirectory = ".";
			this.dlg_LoadTrain.Title = "Restore XML to NSetTrainer";
			// 
			// dlg_DumpTrain
			// 
			this.dlg_DumpTrain.DefaultExt = "xml";
			this.dlg_DumpTrain.FileName = "NSetTrainer.xml";
			this.dlg_DumpTrain.Filter = "XML Files (*.xml)|*.xml";
			this.dlg_DumpTrain.InitialDirectory = ".";
			this.dlg_DumpTrain.Title = "Save NSetTrainer to XML";
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 491);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.sbN_Inputs,
				this.sbN_Outputs,
				this.sbN_HiddenSize,
				this.sbN_HiddenLayers,
				this.sbT_Samples,
				this.sb_TrainingProgress});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(728, 22);
			this.statusBar1.TabIndex = 5;
			// 
			// sbN_Inputs
			// 
			this.sbN_Inputs.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbN_Inputs.MinWidth = 80;
			this.sbN_Inputs.Text = "Inputs:";
			this.sbN_Inputs.Width = 80;
			// 
			// sbN_Outputs
			// 
			this.sbN_Outputs.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbN_Outputs.MinWidth = 80;
			this.sbN_Outputs.Text = "Outputs:";
			this.sbN_Outputs.Width = 80;
			// 
			// sbN_HiddenSize
			// 
			this.sbN_HiddenSize.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbN_HiddenSize.MinWidth = 90;
			this.sbN_HiddenSize.Text = "per Hidden:";
			this.sbN_HiddenSize.Width = 90;
			// 
			// sbN_HiddenLayers
			// 
			this.sbN_HiddenLayers.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbN_HiddenLayers.MinWidth = 110;
			this.sbN_HiddenLayers.Text = "Hidden Layers:";
			this.sbN_HiddenLayers.Width = 110;
			// 
			// sbT_Samples
			// 
			this.sbT_Samples.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.sbT_Samples.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
			this.sbT_Samples.MinWidth = 120;
			this.sbT_Samples.Text = "Trainer Samples:";
			this.sbT_Samples.Width = 120;
			// 
			// sb_TrainingProgress
			// 
			this.sb_TrainingProgress.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.sb_TrainingProgress.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
			this.sb_TrainingProgress.Text = "Progress:";
			this.sb_TrainingProgress.Width = 232;
			// 
			// dlg_SaveLog
			// 
			this.dlg_SaveLog.DefaultExt = "log";
			this.dlg_SaveLog.FileName = "NNet.log";
			this.dlg_SaveLog.Filter = "Log Files (*.log)|*.log";
			this.dlg_SaveLog.Title = "Save Log";
			// 
			// menuPhonemeTrainAll
			// 
			this.menuPhonemeTrainAll.Index = 5;
			this.menuPhonemeTrainAll.Text = "Phoneme Train All";
			this.menuPhonemeTrainAll.Click += new System.EventHandler(this.menuPhonemeTrainAll_Click);
			// 
			// Ummon
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(728, 513);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.statusBar1,
				this.boxTrain,
				this.btnTest,
				this.btnTrain,
				this.nudTrainingSessions,
				this.txtActs});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.MinimumSize = new System.Drawing.Size(350, 250);
			this.Name = "Ummon";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Ummon";
			((System.ComponentModel.ISupportInitialize)(this.nudTrainingSessions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_Inputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_Outputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_HiddenSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbN_HiddenLayers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sbT_Samples)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sb_TrainingProgress)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private void menuFileNew_Click(object sender, System.EventArgs e)
		{
			// Pre-fills the new-net dialog with the trainer's required input and output sizes and
			// suggested hidden layout when a valid trainer is loaded; otherwise the dialog opens
			// with its own defaults.
			NewNNet n = null;

			string ready = determineReadiness(false, true, false);
			if (ready.Length == 0) { 
				n=new NewNNet(ntrn.RequiredInputSize, ntrn.RequiredOutputSize,
					ntrn.SuggestedHiddenSize, ntrn.SuggestedNumHiddenLayers);
			}
			else { n=new NewNNet(); }

			n.ShowDialog(this);
			if (n.DialogResult == DialogResult.OK)
			{
				// The new net replaces any current one outright; the trainer and sample list are
				// left as they were.
				net = new NNet(n.szInput, n.szOutput, n.szHidden, n.numHiddenLayers);
				setStatusBarText();
				
				txtActs.Text += "New NNet created.\r\n";
			}
		}

		private void menuFileOpen_Click(object sender, System.EventArgs e)
		{
			if (dlg_OpenNNet.ShowDialog(this) != DialogResult.OK) { return; }
			String filename=dlg_OpenNNet.FileName;

			// The net reads itself from the file and reports success through isValid, so on a bad
			// file the current net is kept and only the error is shown.
			NNet n=new NNet(filename);
			if (n.isValid)
			{
				net = n;
				setStatusBarText();
				txtActs.Text += "NNet loaded from file: " + filename + ".\r\n";
			}
			else
			{
				MessageBox.Show(n.ErrorString, "NetTest",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuFileSave_Click(object sender, System.EventArgs e)
		{
			string ready = determineReadiness(true, false, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// A null FileName means the net has no file yet, so Save falls back to asking for one
			// like Save As does.
			String filename = net.FileName;
			if (filename == null)
			{
				if (dlg_SaveNNet.ShowDialog(this) != DialogResult.OK) { return; }
				filename=dlg_SaveNNet.FileName;
			}
			net.ToXMLFile(filename);
			// ToXMLFile reports failure through ErrorCode and ErrorString rather than by throwing,
			// so the result must be checked here.
			if (net.ErrorCode != 0)
			{
				MessageBox.Show(net.ErrorString, "NetTest",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				txtActs.Text += "NNet saved to file " + net.FileName + ".\r\n";
			}
		}

		private void menuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			string ready = determineReadiness(true, false, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (dlg_SaveNNet.ShowDialog(this) != DialogResult.OK) { return; }
			String filename=dlg_SaveNNet.FileName;

			net.ToXMLFile(filename);
			if (net.ErrorCode != 0)
			{
				MessageBox.Show(net.ErrorString, "NetTest",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				txtActs.Text += "NNet saved to file " + net.FileName + ".\r\n";
			}
		}

		private void menuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuTrainSetEdit_Click(object sender, System.EventArgs e)
		{
			EditTrainer dlg = null;
			// The type check runs before the readiness check so a loaded phoneme trainer gets its
			// own message; it also makes the cast below hold whenever a trainer is present.
			if (ntrn != null && ntrn.TrainerType != "NSetTrainer") {
				MessageBox.Show(@"You can only edit NSetTrainers. The currently loaded trainer is of type '"
					+ ntrn.TrainerType + @"'.", "Trainer Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			string ready = determineReadiness(false, true, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "Trainer Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
 
			NSetTrainer strn = (NSetTrainer)ntrn;
			dlg=new EditTrainer(strn);

			// The dialog edits the trainer in place, so status bar and sample list are refreshed
			// whatever the dialog result.
			dlg.ShowDialog(this);
			setStatusBarText();
			fillBoxTrain();
			txtActs.Text += "Trainer updated.\r\n";
		}
		
		private void menuTrainSetLoad_Click(object sender, System.EventArgs e)
		{
			// The load dialog is shared with the phoneme loader, which changes its extension, name
			// and filter, so they are set back here each time.
			dlg_LoadTrain.DefaultExt = "xml";
			dlg_LoadTrain.FileName = "NSetTrainer.xml";
			dlg_LoadTrain.Filter = "XML Files (*.xml)|*.xml";

			if (dlg_LoadTrain.ShowDialog(this) != DialogResult.OK) { return; }
			String filename=dlg_LoadTrain.FileName;

			NSetTrainer trn=new NSetTrainer(filename);
			if (trn.isValid)
			{
				setNTrainer(trn);
				txtActs.Text += "NSetTrainer loaded from file: " + ntrn.FileName + ".\r\n";
			}
			else
			{
				MessageBox.Show(trn.ErrorString, "NSetTrainer",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuTrainSetDump_Click(object sender, System.EventArgs e)
		{
			// Reached only after an NSetTrainer is loaded, because setNTrainer is what enables
			// this menu item.
			if (dlg_DumpTrain.ShowDialog(this) != DialogResult.OK) { return; }
			String filename = dlg_DumpTrain.FileName;
			ntrn.ToFile(filename);
			if (ntrn.ErrorCode != 0)
			{
				MessageBox.Show(ntrn.ErrorString, "NSetTrainer",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				txtActs.Text += "NSetTrainer dumped to file " + ntrn.FileName + ".\r\n";
			}
			
		}

		private void menuPhonemeTrainerLoad_Click(object sender, System.EventArgs e)
		{
			// Reuses the set-trainer load dialog with different settings; the set loader restores
			// its own settings before use.
			dlg_LoadTrain.DefaultExt = "txt";
			dlg_LoadTrain.FileName = "PhonemeTrainer.pht";
			dlg_LoadTrain.Filter = "PhonemeTrainer Files (*.txt)|*.txt";

			if (dlg_LoadTrain.ShowDialog(this) != DialogResult.OK) { return; }
			String filename=dlg_LoadTrain.FileName;

			PhonemeTrainer trn=new PhonemeTrainer(filename);
			if (trn.isValid)
			{
				setNTrainer(trn);
				txtActs.Text += "PhonemeTrainer loaded from file: " + ntrn.FileName + ".\r\n";
			}
			else
			{
				MessageBox.Show(trn.ErrorString, "PhonemeTrainer",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void menuEditClearLog_Click(object sender, System.EventArgs e)
		{
			txtActs.Text = "";
		}

		private void menuEditSaveLog_Click(object sender, System.EventArgs e)
		{			
			if (dlg_SaveLog.ShowDialog(this) != DialogResult.OK) { return; }
			String filename=dlg_SaveLog.FileName;

			// FileMode.Create overwrites an existing file; closing the writer flushes it and
			// closes the stream.
			FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs);
			sw.Write(txtActs.Text);
			sw.Close();
		}

		private void menuHelpHelp_Click(object sender, System.EventArgs e)
		{
			StringBuilder sb = new StringBuilder(8 * 1024);
			sb.Append("Load a training file.\n");
			sb.Append("Choose 'New Net' from the File Menu and accept the defaults suggested by the trainer.\n");
			sb.Append("\n");
			sb.Append("Uncheck the samples you do not want to use for training.\n");
			sb.Append("Use the numeric text box to specify a number of training sessions. ");
			sb.Append("One session means the network learns from each check-marked sample once.\n");
			sb.Append("Usually, you want to train the network on several different samples ");
			sb.Append("for one hundred or more training sessions.\n");
			sb.Append("\n");
			sb.Append("When training is complete, click Test to see if the neural network ");
			sb.Append("can make an accurate prediction for the un-trained samples.\n");
			sb.Append("\n");
			sb.Append("You may save the network to avoid the training stage in the future.\n");
			sb.Append("You may dump the trainer back to disk after you specify which samples you ");
			sb.Append("never want to use for training.\n");
			sb.Append("You may save the log window's contents to a text file via the Edit menu.");

			MessageBox.Show(sb.ToString(), "Help", MessageBoxButtons.OK, MessageBoxIcon.Information);

		}

		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("Written by author@mail.example\n" +
				"http://www.homepage.example/",
				"About", MessageBoxButtons.OK, MessageBoxIcon.Information);

		}

		public void setStatusBarText()
		{
			// Panels are updated only for a valid object, so an invalid or missing net or trainer
			// leaves the previous text in place.
			if ((net != null) && (net.isValid))
			{
				sbN_Inputs.Text = "Inputs: " + net.InputSize;
				sbN_Outputs.Text = "Outputs: " + net.OutputSize;
				sbN_HiddenSize.Text = "per Hidden: " + net.HiddenSize;
				sbN_HiddenLayers.Text = "Hidden Layers: " + net.NumHiddenLayers;
			}

			if ((ntrn != null) && (ntrn.isValid))
			{
				sbT_Samples.Text = "Trainer Samples: " + ntrn.Count;
			}

		}

		protected void printActivationStates(bool printTrainers, bool printTesters)
		{
			// Phoneme trainers produce their results as files in the current directory: the
			// generated phonemes go to test.pho and the trainer's own data to compare.pho, so each
			// run overwrites both.
			if (ntrn.TrainerType == "PhonemeTrainer")
			{
				PhonemeTrainer ptrn = (PhonemeTrainer)ntrn;
				StringBuilder sb = ptrn.Pass(net);
				FileStream fs = new FileStream("test.pho", FileMode.Create, FileAccess.Write);
				StreamWriter sw = new StreamWriter(fs);
				sw.Write(sb);
				sw.Close();
				ptrn.ToFile("compare.pho");
				txtActs.Text += "Generated phonemes written to test.pho.\r\n";
			}
			else // Assume NSetTrainer
			{
				NSetTrainer strn = (NSetTrainer)ntrn;
				for (int s=0; s < ntrn.Count; s++)
				{
					// Because && binds tighter than ||, a sample is printed when it is marked for
					// training and trainers were asked for, or unmarked and testers were asked
					// for; for example (true, false) prints only the checked samples.
					if (printTrainers && strn[s].useForTraining
						|| printTesters && !strn[s].useForTraining)
					{
						txtActs.Text += "Name: " + strn[s].name + "\r\n";

						// Pass leaves the results in net.Outputs, which are read just below and
						// printed with three decimals beside the expected values.
						net.Pass(strn[s].input);

						txtActs.Text += "Expected:";
						for (int i=0; i < ntrn.RequiredOutputSize; i++)
						{
							txtActs.Text += " " + strn[s].output[i].ToString("F3");
						}
						txtActs.Text += "\r\n";

						txtActs.Text += "Output:  ";
						for (int i=0; i < net.OutputSize; i++)
						{
							txtActs.Text += " " + net.Outputs[i].ToString("F3");
						}
						txtActs.Text += "\r\n";

						txtActs.Text += "*********************************************\r\n";
					}
				}
			}
		}

		private void btnTrain_Click(object sender, System.EventArgs e)
		{
			// A real click during train-all only requests a stop; the train-all thread calls this
			// with a null sender, so its own calls fall through and train.
			if (isCycling && (sender != null))
			{ mustStopCycling = true; return; }

			string ready = determineReadiness(true, true, true);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// A count below one is replaced by 100, so a box left at 0 still trains 100 sessions.
			if (nudTrainingSessions.Value < 1)
			{ nudTrainingSessions.Value = 100; }
			int numSessions = Convert.ToInt32(nudTrainingSessions.Value);
			nudTrainingSessions.Value = numSessions; // Exposes garbage characters, if any.

			try
			{
				this.Cursor = Cursors.WaitCursor;

				txtActs.Text += "\r\n\r\n\t\t\t<TRAINING>\r\n";
				sb_TrainingProgress.Text = "Progress: 0 / " + numSessions;
				int i;
				// Each pass calls Train once; for 250 sessions Train runs 250 times and the status
				// bar ends at "Progress: 250 / 250", unless mustStopCycling ends the loop first.
				for (i=1; (mustStopCycling==false) && (i <= numSessions); i++)
				{
					ntrn.Train(net);
					sb_TrainingProgress.Text = "Progress: " + i + " / " + numSessions;
				}
				// After training, only the samples checked for training are printed, so the user
				// can compare their expected and actual outputs.
				printActivationStates(true, false);
				txtActs.Text += "\t\t\t</TRAINING>\r\n";

				this.Cursor = Cursors.Default;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Training Error: " + exc.Message + "\n" + exc.StackTrace,
					"ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Cursor = Cursors.Default;
				// An error during train-all also ends the repeat loop, so the same exception is
				// not raised again on every cycle.
				if (isCycling) { mustStopCycling = true; }
			}
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// Testing needs the same net, trainer and size match as training, because
			// printActivationStates passes every sample through the net.
			string ready = determineReadiness(true, true, true);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;

				txtActs.Text += "\r\n\r\n\t\t\t<TESTING>\r\n";
				// Only samples not checked for training are printed, showing how the net does on
				// data it has not learned from.
				printActivationStates(false, true);
				txtActs.Text += "\t\t\t</TESTING>\r\n";

				this.Cursor = Cursors.Default;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Testing Error: " + exc.Message + "\n" + exc.StackTrace,
					"ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.Cursor = Cursors.Default;
			}
		}


		public void fillBoxTrain()
		{
			// The list is cleared first, so a phoneme trainer leaves it empty; only set trainers
			// have named samples to show.
			boxTrain.Items.Clear();
			if (ntrn.TrainerType != "NSetTrainer") {
				return;
			}

			NSetTrainer strn = (NSetTrainer)ntrn;

			string ready = determineReadiness(false, true, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			for (int i=0; i < ntrn.Count; i++) {
				// Each sample's check mark starts from its useForTraining flag, keeping the list
				// and the trainer in step.
				boxTrain.Items.Add(strn[i].name,
					(strn[i].useForTraining)
					? CheckState.Checked 
					: CheckState.Unchecked);
			}
		}

		private void boxTrain_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// This handler only runs for list items, which exist only after fillBoxTrain has
			// filled them from a loaded set trainer.
			if (ntrn.TrainerType != "NSetTrainer") {
				return;
			}

			NSetTrainer strn = (NSetTrainer)ntrn;

			string ready = determineReadiness(false, true, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

				// ItemCheck is raised before the check state changes, so CurrentValue is the old
				// state: an item going from Unchecked to checked gets useForTraining true, and the
				// reverse gets false.
				strn[e.Index].useForTraining = (e.CurrentValue == CheckState.Unchecked);
		}

		private void cmbt_SelectAll_Click(object sender, System.EventArgs e)
		{
			if (ntrn.TrainerType != "NSetTrainer") {
				return;
			}

			NSetTrainer strn = (NSetTrainer)ntrn;
			string ready = determineReadiness(false, true, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// BeginUpdate and EndUpdate hold off redrawing until every item is set; any ItemCheck
			// raised by SetItemChecked writes the same flag value that is set here.
			boxTrain.BeginUpdate();
			for (int i=0; i < ntrn.Count; i++) {
				boxTrain.SetItemChecked(i, true);
				strn[i].useForTraining = true;
			}
			boxTrain.EndUpdate();
		}

		private void cmbt_UnselectAll_Click(object sender, System.EventArgs e)
		{
			if (ntrn.TrainerType != "NSetTrainer") {
				return;
			}

			NSetTrainer strn = (NSetTrainer)ntrn;
			string ready = determineReadiness(false, true, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			boxTrain.BeginUpdate();
			for (int i=0; i < ntrn.Count; i++) {
				boxTrain.SetItemChecked(i, false);
				strn[i].useForTraining = false;
			}
			boxTrain.EndUpdate();
		}

		private void cmbt_InvertSelection_Click(object sender, System.EventArgs e)
		{
			if (ntrn.TrainerType != "NSetTrainer") {
				return;
			}

			NSetTrainer strn = (NSetTrainer)ntrn;
			string ready = determineReadiness(false, true, false);
			if (ready.Length != 0) {
				MessageBox.Show(ready, "NetTest Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			boxTrain.BeginUpdate();
			for (int i=0; i < ntrn.Count; i++) {
				// The flag is flipped first and the check mark then copied from it; an ItemCheck
				// raised by that change computes the same new value from the old state.
				strn[i].useForTraining = !strn[i].useForTraining;
				boxTrain.SetItemChecked(i, strn[i].useForTraining);
			}
			boxTrain.EndUpdate();
		}

		private void cmenuBoxTrain_Popup(object sender, System.EventArgs e)
		{
			bool enabled = true;

			// All three context menu items are disabled when no valid trainer is loaded, and that
			// is what keeps their handlers from running with a null trainer.
			if (determineReadiness(false, true, false).Length != 0) { enabled = false; }

			for (int i=0; i < cmenuBoxTrain.MenuItems.Count; i++) {
				cmenuBoxTrain.MenuItems[i].Enabled = enabled;
			}
		}

		private string determineReadiness(bool checkNet, bool checkTrainer, bool checkCompatibility)
		{
			// Every failing check adds a line, so several problems can be reported at once; an
			// empty result means all requested checks passed.
			StringBuilder sb = new StringBuilder(512);
			if (checkNet) {
				if (net == null) {
					sb.Append("No Neural Net Loaded!\n");
				}
				else if (!(net.isValid)) {
					sb.Append("Neural Net Invalid!\n");
				}
			}

			if (checkTrainer) {
				if (ntrn == null) {
					sb.Append("No Trainer Loaded!\n");
				}
				else if (!(ntrn.isValid)) {
					sb.Append("Trainer Invalid!\n");
				}
			}

			// The size comparison runs only when both objects were checked and no errors were
			// found, so net and ntrn are both non-null and valid here.
			if (checkNet && checkTrainer && sb.Length == 0 && checkCompatibility) {
				int compatResult = net.isWrongSize(ntrn);
				switch (compatResult)
				{
					// Result 2 from isWrongSize produces a message listing both the trainer's
					// required sizes and the net's actual sizes; 0 and 1 add nothing, and any
					// other value throws.
					case 2:
						sb.Append("NSetTrainer requires ");
						sb.Append(ntrn.RequiredInputSize);
						sb.Append(" inputs and ");
						sb.Append(ntrn.RequiredOutputSize);
						sb.Append(" outputs, and suggests ");
						sb.Append(ntrn.SuggestedNumHiddenLayers);
						sb.Append(" hidden layer(s) of size ");
						sb.Append(ntrn.SuggestedHiddenSize);
						sb.Append(", and your current NNet has ");
						sb.Append(net.InputSize);
						sb.Append(" inputs and ");
						sb.Append(net.OutputSize);
						sb.Append(" outputs, and ");
						sb.Append(net.NumHiddenLayers);
						sb.Append(" hidden layer(s) of size ");
						sb.Append(net.HiddenSize);
						sb.Append(".\n"); 
						break;
					case 0:
						break;
					case 1:
						break;
					default:
						throw new Exception("Unrecognized return value from NNet.isWrongSize(NSetTrainer).");
				}
			}
			return sb.ToString();
		}

		public void setNTrainer(NTrainer newNTrainer)
		{
			// Set trainers get dump and edit enabled and 100 sessions by default; phoneme trainers
			// get them disabled and a single session per Train click.
			switch (newNTrainer.TrainerType)
			{
				case "NSetTrainer":
				{
					menuTrainSetDump.Enabled = true;
					menuTrainSetEdit.Enabled = true;
					nudTrainingSessions.Value = 100;
					break;
				}
				case "PhonemeTrainer":
				{
					menuTrainSetDump.Enabled = false;
					menuTrainSetEdit.Enabled = false;
					nudTrainingSessions.Value = 1;
					break;
				}
				default: break;
			}

			// ntrn must be assigned before fillBoxTrain and setStatusBarText, since both read the
			// new trainer through that field.
			ntrn = newNTrainer;
			fillBoxTrain();
			setStatusBarText();
		}

		private void menuPhonemeTrainAll_Click(object sender, System.EventArgs e)
		{
			// A second click while cycling requests a stop instead of starting another thread.
			if (isCycling) { mustStopCycling = true; return; }

			// isCycling is set before the thread starts, so a Train click made at once already
			// acts as a stop request.
			isCycling = true;
			trainAllThread = new System.Threading.Thread(new System.Threading.ThreadStart(PhonemeTrainAll));
			trainAllThread.Priority = System.Threading.ThreadPriority.Lowest;
			trainAllThread.Start();
			
		}
		
		private void PhonemeTrainAll() {
			do {
				// Invoke runs btnTrain_Click on the UI thread and waits for it, so each cycle
				// finishes before the stop flag and readiness are checked again.
				Invoke(new EventHandler(btnTrain_Click), new object[] { null, EventArgs.Empty });
			} while (!mustStopCycling && determineReadiness(true, true, true).Length == 0);
			// Both flags are cleared at the end so later Train clicks and the next train-all start
			// from a normal state.
			isCycling = false;
			mustStopCycling = false;
		}
	}
}
