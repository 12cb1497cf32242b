/*
 * Edits the sets held by an NSetTrainer one at a time. The constructor builds one label and one
 * NumericUpDown per input and per output, then loads them from set 0. After that, the scroll bar
 * reloads those same boxes from whichever set setIndex points to. Changes go straight into the
 * trainer: box values when a box loses focus, and the name and use-for-training flag on every
 * change. Adding a set appends a blank one, widens the scroll range and jumps to it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Ummon
{
	/// <summary>
	/// Summary description for EditTrainer.
	/// </summary>
	public class EditTrainer : System.Windows.Forms.Form
	{
		/// <summary>
		/// Edited in place: every change made in the form is written directly into the sets of this
		/// object.
		/// </summary>
		public NSetTrainer trainer;
		/// <summary>
		/// Index of the set currently shown; every write-back handler targets trainer[setIndex], so
		/// it must match what the boxes display.
		/// </summary>
		public int setIndex=0;
		private System.Windows.Forms.GroupBox grpNavigation;
		private System.Windows.Forms.Panel panel_Inputs;
		private System.Windows.Forms.GroupBox grp_pInputs;
		private System.Windows.Forms.GroupBox grp_pOutputs;
		private System.Windows.Forms.HScrollBar scroll_Sets;
		private System.Windows.Forms.Panel panel_Outputs;
		private System.Windows.Forms.Label lbl_Of;
		private System.Windows.Forms.Label lbl_ScrollerMaxIndex;
		private System.Windows.Forms.Label lbl_ScrollerIndex;
		private System.Windows.Forms.Label lbl_Name;
		private System.Windows.Forms.CheckBox chkUseForTraining;
		private System.Windows.Forms.TextBox txt_TrainSetName;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnNewTrainSet;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditTrainer(NSetTrainer theTrainer)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			trainer=theTrainer;

			Label newLabel;
			NumericUpDown newLine;
			// Vertical spacing of the generated rows: row c sits at y = 8 + 32c, so row 3 is at y
			// = 104.
			int rowHeight=32;

			//	PREPARE ScrollBar
			scroll_Sets.Minimum=0;
			// Indices run 0..Count-1. Because LargeChange is 1, the thumb can reach Maximum
			// itself, so the last set is reachable. The lines below read trainer[0], so the
			// trainer is expected to hold at least one set.
			scroll_Sets.Maximum=(trainer.Count-1);

			//	Set LABELS (.Name not used)
			lbl_ScrollerIndex.Text="0";
			lbl_ScrollerMaxIndex.Text=scroll_Sets.Maximum.ToString();
			// Assigning the name and checkbox raises their change events, which write the same
			// values back into set 0, since setIndex is still 0.
			txt_TrainSetName.Text=trainer[0].name;
			chkUseForTraining.Checked=trainer[setIndex].useForTraining;

			//	FILL Panels
			//	FILL Panel_Inputs
			for (int c=0; c<trainer.RequiredInputSize; c++)
			{
				//	Add Control: Label ID Number
				newLabel=new Label();

				newLabel.Font=new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				newLabel.Location=new System.Drawing.Point(10, 8 + (c*rowHeight));
				// Labels get an "lbl" prefix so the scroll handler's StartsWith filter skips them.
				newLabel.Name="lblInput_"+ c;
				newLabel.Size=new System.Drawing.Size(24, 22);
				newLabel.Text=c.ToString();
				newLabel.TextAlign=System.Drawing.ContentAlignment.MiddleRight;

				panel_Inputs.Controls.Add(newLabel);

				//	Add Control: NumericUpDown Box
				newLine=new NumericUpDown();

				// The index after the single underscore is parsed back by nud_Verify and the
				// scroll handler, so the "prefix_index" pattern must be kept.
				newLine.Name="nudInput_"+ c;
				newLine.DecimalPlaces=6;
				newLine.ThousandsSeparator=true;
				// The 0..1 range with six decimals matches the clamp applied in nud_Verify.
				newLine.Maximum=1;
				newLine.Minimum=0;
				newLine.Increment=0.1M;
				newLine.Font=new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				newLine.Location=new System.Drawing.Point(42, 8 + (c*rowHeight));
				newLine.Size=new System.Drawing.Size(90, 22);
				newLine.TextAlign=System.Windows.Forms.HorizontalAlignment.Right;
				newLine.Value=Convert.ToDecimal(trainer[0].input[c]);

				panel_Inputs.Controls.Add(newLine);

				// Values are committed only when the box loses focus. Value assignments made in
				// code by the scroll handler therefore write nothing back.
				newLine.Leave+=new EventHandler(nud_Verify);
			}

			//	FILL Panel_Outputs
			for (int c=0; c<trainer.RequiredOutputSize; c++)
			{
				//	Add Control: Label ID Number
				newLabel=new Label();

				newLabel.Font=new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				newLabel.Location=new System.Drawing.Point(10, 8 + (c*rowHeight));
				newLabel.Name="lblOutput_"+ c;
				newLabel.Size=new System.Drawing.Size(24, 22);
				newLabel.Text=c.ToString();
				newLabel.TextAlign=System.Drawing.ContentAlignment.MiddleRight;

				panel_Outputs.Controls.Add(newLabel);

				//	Add Control: NumericUpDown Box
				newLine=new NumericUpDown();

				newLine.Name="nudOutput_"+ c;
				newLine.DecimalPlaces=6;
				newLine.ThousandsSeparator=true;
				newLine.Maximum=1;
				newLine.Minimum=0;
				newLine.Increment=0.1M;
				newLine.Font=new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				newLine.Location=new System.Drawing.Point(42, 8 + (c*rowHeight));
				newLine.Size=new System.Drawing.Size(90, 22);
				newLine.TextAlign=System.Windows.Forms.HorizontalAlignment.Right;
				newLine.Value=Convert.ToDecimal(trainer[0].output[c]);

				panel_Outputs.Controls.Add(newLine);

				// Output boxes share the same Leave handler; the name prefix tells it which array
				// to write.
				newLine.Leave+=new EventHandler(nud_Verify);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditTrainer));
			this.grpNavigation = new System.Windows.Forms.GroupBox();
			this.lbl_Of = new System.Windows.Forms.Label();
			this.lbl_ScrollerIndex = new System.Windows.Forms.Label();
			this.scroll_Sets = new System.Windows.Forms.HScrollBar();
			this.lbl_ScrollerMaxIndex = new System.Windows.Forms.Label();
			this.txt_TrainSetName = new System.Windows.Forms.TextBox();
			this.chkUseForTraining = new System.Windows.Forms.CheckBox();
			this.lbl_Name = new System.Windows.Forms.Label();
			this.panel_Inputs = new System.Windows.Forms.Panel();
			this.panel_Outputs = new System.Windows.Forms.Panel();
			this.grp_pInputs = new System.Windows.Forms.GroupBox();
			this.grp_pOutputs = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnNewTrainSet = new System.Windows.Forms.Button();
			this.grpNavigation.SuspendLayout();
			this.grp_pInputs.SuspendLayout();
			this.grp_pOutputs.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpNavigation
			// 
			this.grpNavigation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpNavigation.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.btnNewTrainSet,
																						this.lbl_Of,
																						this.lbl_ScrollerIndex,
																						this.scroll_Sets,
																						this.lbl_ScrollerMaxIndex,
																						this.btnOK});
			this.grpNavigation.Location = new System.Drawing.Point(8, 388);
			this.grpNavigation.Name = "grpNavigation";
			this.grpNavigation.Size = new System.Drawing.Size(456, 80);
			this.grpNavigation.TabIndex = 0;
			this.grpNavigation.TabStop = false;
			this.grpNavigation.Text = "Navigation and Properties";
			// 
			// lbl_Of
			// 
			this.lbl_Of.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_Of.Location = new System.Drawing.Point(80, 16);
			this.lbl_Of.Name = "lbl_Of";
			this.lbl_Of.Size = new System.Drawing.Size(24, 24);
			this.lbl_Of.TabIndex = 2;
			this.lbl_Of.Text = "of";
			this.lbl_Of.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbl_ScrollerIndex
			// 
			this.lbl_ScrollerIndex.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_ScrollerIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_ScrollerIndex.Location = new System.Drawing.Point(8, 16);
			this.lbl_ScrollerIndex.Name = "lbl_ScrollerIndex";
			this.lbl_ScrollerIndex.Size = new System.Drawing.Size(72, 24);
			this.lbl_ScrollerIndex.TabIndex = 1;
			this.lbl_ScrollerIndex.Text = "Index";
			this.lbl_ScrollerIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// scroll_Sets
			// 
			this.scroll_Sets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.scroll_Sets.LargeChange = 1;
			this.scroll_Sets.Location = new System.Drawing.Point(8, 48);
			this.scroll_Sets.Name = "scroll_Sets";
			this.scroll_Sets.Size = new System.Drawing.Size(440, 20);
			this.scroll_Sets.TabIndex = 0;
			this.scroll_Sets.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scroll_Sets_Scroll);
			// 
			// lbl_ScrollerMaxIndex
			// 
			this.lbl_ScrollerMaxIndex.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_ScrollerMaxIndex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_ScrollerMaxIndex.Location = new System.Drawing.Point(104, 16);
			this.lbl_ScrollerMaxIndex.Name = "lbl_ScrollerMaxIndex";
			this.lbl_ScrollerMaxIndex.Size = new System.Drawing.Size(64, 24);
			this.lbl_ScrollerMaxIndex.TabIndex = 2;
			this.lbl_ScrollerMaxIndex.Text = "Max";
			this.lbl_ScrollerMaxIndex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txt_TrainSetName
			// 
			this.txt_TrainSetName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txt_TrainSetName.Location = new System.Drawing.Point(64, 24);
			this.txt_TrainSetName.Name = "txt_TrainSetName";
			this.txt_TrainSetName.Size = new System.Drawing.Size(120, 22);
			this.txt_TrainSetName.TabIndex = 6;
			this.txt_TrainSetName.Text = "Name";
			this.txt_TrainSetName.TextChanged += new System.EventHandler(this.txt_TrainSetName_TextChanged);
			// 
			// chkUseForTraining
			// 
			this.chkUseForTraining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkUseForTraining.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.chkUseForTraining.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.chkUseForTraining.Location = new System.Drawing.Point(280, 24);
			this.chkUseForTraining.Name = "chkUseForTraining";
			this.chkUseForTraining.Size = new System.Drawing.Size(160, 24);
			this.chkUseForTraining.TabIndex = 5;
			this.chkUseForTraining.Text = "Use for Training?";
			this.chkUseForTraining.CheckedChanged += new System.EventHandler(this.chkUseForTraining_CheckedChanged);
			// 
			// lbl_Name
			// 
			this.lbl_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbl_Name.Location = new System.Drawing.Point(8, 24);
			this.lbl_Name.Name = "lbl_Name";
			this.lbl_Name.Size = new System.Drawing.Size(48, 24);
			this.lbl_Name.TabIndex = 4;
			this.lbl_Name.Text = "Name:";
			this.lbl_Name.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel_Inputs
			// 
			this.panel_Inputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel_Inputs.AutoScroll = true;
			this.panel_Inputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel_Inputs.Location = new System.Drawing.Point(8, 16);
			this.panel_Inputs.Name = "panel_Inputs";
			this.panel_Inputs.Size = new System.Drawing.Size(208, 288);
			this.panel_Inputs.TabIndex = 1;
			// 
			// panel_Outputs
			// 
			this.panel_Outputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel_Outputs.AutoScroll = true;
			this.panel_Outputs.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel_Outputs.Location = new System.Drawing.Point(8, 16);
			this.panel_Outputs.Name = "panel_Outputs";
			this.panel_Outputs.Size = new System.Drawing.Size(208, 288);
			this.panel_Outputs.TabIndex = 2;
			// 
			// grp_pInputs
			// 
			this.grp_pInputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grp_pInputs.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.panel_Inputs});
			this.grp_pInputs.Location = new System.Drawing.Point(8, 0);
			this.grp_pInputs.Name = "grp_pInputs";
			this.grp_pInputs.Size = new System.Drawing.Size(224, 312);
			this.grp_pInputs.TabIndex = 3;
			this.grp_pInputs.TabStop = false;
			this.grp_pInputs.Text = "Inputs";
			// 
			// grp_pOutputs
			// 
			this.grp_pOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grp_pOutputs.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.panel_Outputs});
			this.grp_pOutputs.Location = new System.Drawing.Point(240, 0);
			this.grp_pOutputs.Name = "grp_pOutputs";
			this.grp_pOutputs.Size = new System.Drawing.Size(224, 312);
			this.grp_pOutputs.TabIndex = 4;
			this.grp_pOutputs.TabStop = false;
			this.grp_pOutputs.Text = "Outputs";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lbl_Name,
																					this.txt_TrainSetName,
																					this.chkUseForTraining});
			this.groupBox1.Location = new System.Drawing.Point(8, 320);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 56);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Current Set Properties";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(384, 16);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 23);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "Close";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnNewTrainSet
			// 
			this.btnNewTrainSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnNewTrainSet.Location = new System.Drawing.Point(296, 16);
			this.btnNewTrainSet.Name = "btnNewTrainSet";
			this.btnNewTrainSet.Size = new System.Drawing.Size(80, 23);
			this.btnNewTrainSet.TabIndex = 8;
			this.btnNewTrainSet.Text = "Add Set";
			this.btnNewTrainSet.Click += new System.EventHandler(this.btnNewTrainSet_Click);
			// 
			// EditTrainer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 477);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1,
																		  this.grp_pOutputs,
																		  this.grp_pInputs,
																		  this.grpNavigation});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(480, 300);
			this.Name = "EditTrainer";
			this.Text = "EditTrainer";
			this.grpNavigation.ResumeLayout(false);
			this.grp_pInputs.ResumeLayout(false);
			this.grp_pOutputs.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void nud_Verify(object sender, EventArgs e)
		{
			NumericUpDown nud=(NumericUpDown)sender;
			double val=Convert.ToDouble( nud.Value );

			if ( val<0 )
			{
				val=0;
			}
			else if ( val>1 )
			{
				val=1;
			}

			nud.Value=(decimal) val;

			// Clamps the box to 0..1, then stores the value as a double in the current set. For
			// example, "nudOutput_2" splits into "nudOutput" and "2": the lowercased prefix picks
			// the output array and 2 picks the element.
			string [] namestr=nud.Name.Split('_');
			int ndx=Convert.ToInt32( namestr[1] ); // Get index from name

			string ctrlTypeName=namestr[0].ToLower();

			// Names matching neither prefix are ignored.
			switch ( ctrlTypeName )
			{
				case "nudinput":
					trainer[setIndex].input[ndx]=val;
					break;

				case "nudoutput":
					trainer[setIndex].output[ndx]=val;
					break;
			}
		}

		private void scroll_Sets_Scroll(object sender, ScrollEventArgs e)
		{
			// e is null when btnNewTrainSet_Click calls this directly, so the scroll bar's Value
			// is used instead. setIndex is updated first so that the name and checkbox events
			// raised below write into the new set rather than overwriting the previous one.
			setIndex=(e == null) ? scroll_Sets.Value : e.NewValue;

			// Update the Input/Target Panels With Current NSetTrainer Values

			//	FOR EXISTING NUD CONTROLS ONLY
			//	Update each INPUT
			for ( int c=0; c < panel_Inputs.Controls.Count; c++)
			{
				Control tempControl=panel_Inputs.Controls[c];
				// Only the NumericUpDowns match; the "lblInput_" labels in the same panel are
				// skipped.
				if ( tempControl.Name.StartsWith("nudInput") )
				{
					NumericUpDown nud=(NumericUpDown) tempControl;
					string [] namestr=nud.Name.Split('_');
					int ndx=Convert.ToInt32( namestr[1] ); // Get index from name

					nud.Value=Convert.ToDecimal( trainer[setIndex].input[ndx] );
				}
			}

			//	Update each OUTPUT
			for ( int c=0; c < panel_Outputs.Controls.Count; c++)
			{
				Control tempControl=panel_Outputs.Controls[c];
				if ( tempControl.Name.StartsWith("nudOutput") )
				{
					NumericUpDown nud=(NumericUpDown) tempControl;

					string [] namestr=nud.Name.Split('_');
					int ndx=Convert.ToInt32( namestr[1] ); // Get index from name

					nud.Value=Convert.ToDecimal( trainer[setIndex].output[ndx] );
				}
			}

			//	Update Value Of Scroller
			lbl_ScrollerIndex.Text=setIndex.ToString();

			//	Update Set Name
			txt_TrainSetName.Text=trainer[setIndex].name;

			//	Update Used For Training
			chkUseForTraining.Checked=trainer[setIndex].useForTraining;
		}

		private void chkUseForTraining_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also fires on the assignments made in the constructor and the scroll handler, where
			// it writes back the value just loaded.
			trainer[setIndex].useForTraining=chkUseForTraining.Checked;
		}

		private void txt_TrainSetName_TextChanged(object sender, System.EventArgs e)
		{
			// Runs on every keystroke, so the set name follows the text as the user types.
			trainer[setIndex].name=txt_TrainSetName.Text;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnNewTrainSet_Click(object sender, System.EventArgs e)
		{
			// Appends a blank set sized to the trainer's required input and output counts, then
			// shows it. For example, with 3 sets, Count becomes 4, Maximum and Value become 3, and
			// the boxes show set 3.
			NSetTrainer.TrainSet tSet=new NSetTrainer.TrainSet(trainer.RequiredInputSize, trainer.RequiredOutputSize);
			trainer.Add(tSet);

			scroll_Sets.Maximum=(trainer.Count-1);
			lbl_ScrollerMaxIndex.Text=scroll_Sets.Maximum.ToString();
			scroll_Sets.Value=scroll_Sets.Maximum;

			// Setting Value in code does not raise Scroll, so the handler is called directly with
			// null to load the new set.
			scroll_Sets_Scroll(scroll_Sets, null);
		}
	}
}
