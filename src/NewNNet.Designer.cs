namespace Ummon
{
	public partial class NewNNet
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lbl_nudInputs = new System.Windows.Forms.Label();
			this.nudInputs = new System.Windows.Forms.NumericUpDown();
			this.lbl_nudOutputs = new System.Windows.Forms.Label();
			this.nudOutputs = new System.Windows.Forms.NumericUpDown();
			this.lbl_nudHiddenLayerSize = new System.Windows.Forms.Label();
			this.nudHiddenLayerSize = new System.Windows.Forms.NumericUpDown();
			this.lbl_nudHiddenLayers = new System.Windows.Forms.Label();
			this.nudNumHiddenLayers = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudInputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOutputs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHiddenLayerSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumHiddenLayers)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(96, 152);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// lbl_nudInputs
			// 
			this.lbl_nudInputs.Location = new System.Drawing.Point(112, 16);
			this.lbl_nudInputs.Name = "lbl_nudInputs";
			this.lbl_nudInputs.Size = new System.Drawing.Size(120, 20);
			this.lbl_nudInputs.TabIndex = 1;
			this.lbl_nudInputs.Text = "Inputs:";
			this.lbl_nudInputs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudInputs
			// 
			this.nudInputs.Location = new System.Drawing.Point(240, 16);
			this.nudInputs.Maximum = new System.Decimal(new int[] {
																	  10000,
																	  0,
																	  0,
																	  0});
			this.nudInputs.Minimum = new System.Decimal(new int[] {
																	  2,
																	  0,
																	  0,
																	  0});
			this.nudInputs.Name = "nudInputs";
			this.nudInputs.Size = new System.Drawing.Size(72, 20);
			this.nudInputs.TabIndex = 2;
			this.nudInputs.Value = new System.Decimal(new int[] {
																	5,
																	0,
																	0,
																	0});
			this.nudInputs.ValueChanged += new System.EventHandler(this.nudInputs_ValueChanged);
			this.nudInputs.TextChanged += new System.EventHandler(this.nudInputs_TextChanged);
			// 
			// lbl_nudOutputs
			// 
			this.lbl_nudOutputs.Location = new System.Drawing.Point(112, 48);
			this.lbl_nudOutputs.Name = "lbl_nudOutputs";
			this.lbl_nudOutputs.Size = new System.Drawing.Size(120, 20);
			this.lbl_nudOutputs.TabIndex = 3;
			this.lbl_nudOutputs.Text = "Outputs:";
			this.lbl_nudOutputs.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudOutputs
			// 
			this.nudOutputs.Location = new System.Drawing.Point(240, 48);
			this.nudOutputs.Maximum = new System.Decimal(new int[] {
																	   10000,
																	   0,
																	   0,
																	   0});
			this.nudOutputs.Minimum = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			this.nudOutputs.Name = "nudOutputs";
			this.nudOutputs.Size = new System.Drawing.Size(72, 20);
			this.nudOutputs.TabIndex = 4;
			this.nudOutputs.Value = new System.Decimal(new int[] {
																	 3,
																	 0,
																	 0,
																	 0});
			this.nudOutputs.ValueChanged += new System.EventHandler(this.nudOutputs_ValueChanged);
			this.nudOutputs.TextChanged += new System.EventHandler(this.nudOutputs_TextChanged);
			// 
			// lbl_nudHiddenLayerSize
			// 
			this.lbl_nudHiddenLayerSize.Location = new System.Drawing.Point(112, 80);
			this.lbl_nudHiddenLayerSize.Name = "lbl_nudHiddenLayerSize";
			this.lbl_nudHiddenLayerSize.Size = new System.Drawing.Size(120, 20);
			this.lbl_nudHiddenLayerSize.TabIndex = 5;
			this.lbl_nudHiddenLayerSize.Text = "Neurons per Hidden:";
			this.lbl_nudHiddenLayerSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudHiddenLayerSize
			// 
			this.nudHiddenLayerSize.Location = new System.Drawing.Point(240, 80);
			this.nudHiddenLayerSize.Maximum = new System.Decimal(new int[] {
																			   10000,
																			   0,
																			   0,
																			   0});
			this.nudHiddenLayerSize.Minimum = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   0});
			this.nudHiddenLayerSize.Name = "nudHiddenLayerSize";
			this.nudHiddenLayerSize.Size = new System.Drawing.Size(72, 20);
			this.nudHiddenLayerSize.TabIndex = 6;
			this.nudHiddenLayerSize.Value = new System.Decimal(new int[] {
																			 4,
																			 0,
																			 0,
																			 0});
			this.nudHiddenLayerSize.ValueChanged += new System.EventHandler(this.nudHiddenLayerSize_ValueChanged);
			this.nudHiddenLayerSize.TextChanged += new System.EventHandler(this.nudHiddenLayerSize_TextChanged);
			// 
			// lbl_nudHiddenLayers
			// 
			this.lbl_nudHiddenLayers.Location = new System.Drawing.Point(112, 112);
			this.lbl_nudHiddenLayers.Name = "lbl_nudHiddenLayers";
			this.lbl_nudHiddenLayers.Size = new System.Drawing.Size(120, 20);
			this.lbl_nudHiddenLayers.TabIndex = 7;
			this.lbl_nudHiddenLayers.Text = "Hidden Layers:";
			this.lbl_nudHiddenLayers.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudNumHiddenLayers
			// 
			this.nudNumHiddenLayers.Location = new System.Drawing.Point(240, 112);
			this.nudNumHiddenLayers.Name = "nudNumHiddenLayers";
			this.nudNumHiddenLayers.Size = new System.Drawing.Size(72, 20);
			this.nudNumHiddenLayers.TabIndex = 8;
			this.nudNumHiddenLayers.Value = new System.Decimal(new int[] {
																			 1,
																			 0,
																			 0,
																			 0});
			this.nudNumHiddenLayers.ValueChanged += new System.EventHandler(this.nudNumHiddenLayers_ValueChanged);
			this.nudNumHiddenLayers.TextChanged += new System.EventHandler(this.nudNumHiddenLayers_TextChanged);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(160, 168);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(240, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(72, 24);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// NewNNet
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(320, 200);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pictureBox1,
																		  this.lbl_nudInputs,
																		  this.nudInputs,
																		  this.lbl_nudOutputs,
																		  this.nudOutputs,
																		  this.lbl_nudHiddenLayerSize,
																		  this.nudHiddenLayerSize,
																		  this.lbl_nudHiddenLayers,
																		  this.nudNumHiddenLayers,
																		  this.btnOK,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewNNet";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create New Net";
			((System.ComponentModel.ISupportInitialize)(this.nudInputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudOutputs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHiddenLayerSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumHiddenLayers)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
