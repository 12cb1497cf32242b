/*
 * Dialog that collects a network's input count, hidden layer size, number of hidden layers and
 * output count into public fields that the caller reads after it closes. Each box's change handler
 * clamps its own value into range. btnOK_Click then checks all four ranges again, lists every
 * violation in one message, and keeps the dialog open until they pass. DialogResult starts as None
 * and becomes OK only on a valid confirm, or Cancel from the cancel button.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace Ummon
{
	/// <summary>
	/// Summary description for NewNNet.
	/// </summary>
	public partial class NewNNet : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.NumericUpDown nudInputs;
		private System.Windows.Forms.NumericUpDown nudHiddenLayerSize;
		private System.Windows.Forms.NumericUpDown nudNumHiddenLayers;
		private System.Windows.Forms.NumericUpDown nudOutputs;
		private System.Windows.Forms.Label lbl_nudInputs;
		private System.Windows.Forms.Label lbl_nudOutputs;
		private System.Windows.Forms.Label lbl_nudHiddenLayers;
		private System.Windows.Forms.Label lbl_nudHiddenLayerSize;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Defaults kept when the parameterless constructor is used; btnOK_Click and the change
		/// handlers overwrite them.
		/// </summary>
		public int szInput=5;
		public int szHidden=4;
		public int szOutput=3;
		public int numHiddenLayers=1;

		/// <summary>
		/// Reused for the validation message; btnOK_Click empties it by setting Length to 0 on each
		/// click.
		/// </summary>
		StringBuilder sb=new StringBuilder(128);

		public NewNNet()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DialogResult=DialogResult.None;
		}

		public NewNNet (int requiredInputSize, int requiredOutputSize, int suggestedHiddenSize, int suggestedNumHiddenLayers)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DialogResult=DialogResult.None;

			//	Fill In!
			szInput=requiredInputSize;
			szOutput=requiredOutputSize;
			szHidden=suggestedHiddenSize;
			numHiddenLayers=suggestedNumHiddenLayers;

			// Puts the suggested sizes into the boxes as starting values; btnOK_Click reads the
			// boxes, not these fields.
			nudInputs.Value = szInput;
			nudOutputs.Value = szOutput;
			nudHiddenLayerSize.Value = szHidden;
			nudNumHiddenLayers.Value = numHiddenLayers;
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

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//	Retrieve the Nud values
			szInput=Convert.ToInt32( nudInputs.Value );
			szHidden=Convert.ToInt32( nudHiddenLayerSize.Value );
			szOutput=Convert.ToInt32( nudOutputs.Value );
			numHiddenLayers=Convert.ToInt32( nudNumHiddenLayers.Value );

			//	Verify validity of Net Configuration. Internally, we don't allow
			//	impossible architectures.
			sb.Length=0;
			// Ranges are inputs 2..10000, hidden size 1..10000, outputs 1..10000 and hidden layers
			// 0..100. Each failing check adds its own line, so 1 input and 0 outputs give two
			// lines in one message.
			if ((szInput<2)||(szInput>10000))
			{
				sb.Append("Number of inputs must be in the range 2 to 10,000\n");
			}

			if ((szHidden<1)||(szHidden>10000))
			{
				sb.Append("Number of hidden neurons per layer must be in the range 1 to 10,000\n");
			}

			if ((szOutput<1)||(szOutput>10000))
			{
				sb.Append("Number of outputs must be in the range 1 to 10,000\n");
			}

			if ((numHiddenLayers<0)||(numHiddenLayers>100))
			{
				sb.Append("Number of hidden layers must be in the range 0 to 100\n");
			}

			//	Verify, advise and allow user to fix issue
			if (sb.Length>0)
			{
				// The dialog stays open so the user can correct the values and press OK again.
				MessageBox.Show( sb.ToString(), "Create New Net", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				Close();
				// Assigned after Close, so OK is the value left for the caller.
				DialogResult=DialogResult.OK;
			}
		}

		/// <summary>
		/// Both events share one clamping routine.
		/// </summary>
		private void nudInputs_ValueChanged(object sender, System.EventArgs e)
		{
			nudInputs_TextChanged(sender, e);
		}

		private void nudInputs_TextChanged(object sender, System.EventArgs e)
		{
			szInput=Convert.ToInt32(nudInputs.Value);

			// A value below the range snaps to its lower bound (for example, 1 becomes 2), and a
			// value above it snaps to 10000. The corrected value is pushed back into the box so
			// box and field agree.
			if (szInput<2)
			{
				szInput=2;
				nudInputs.Value=szInput;
			}
			else if (szInput>10000)
			{
				szInput=10000;
				nudInputs.Value=szInput;
				return;
			}
		}

		private void nudHiddenLayerSize_ValueChanged(object sender, System.EventArgs e)
		{
			nudHiddenLayerSize_TextChanged(sender, e);
		}

		private void nudHiddenLayerSize_TextChanged(object sender, System.EventArgs e)
		{
			szHidden=Convert.ToInt32(nudHiddenLayerSize.Value);

			if (szHidden<1)
			{
				szHidden=1;
				nudHiddenLayerSize.Value=szHidden;
			}
			else if (szHidden>10000)
			{
				szHidden=10000;
				nudHiddenLayerSize.Value=szHidden;
				return;
			}
		}

		private void nudOutputs_ValueChanged(object sender, System.EventArgs e)
		{
			nudOutputs_TextChanged(sender, e);
		}

		private void nudOutputs_TextChanged(object sender, System.EventArgs e)
		{
			szOutput=Convert.ToInt32(nudOutputs.Value);

			if (szOutput<1)
			{
				szOutput=1;
				nudOutputs.Value=szOutput;
			}
			else if (szOutput>10000)
			{
				szOutput=10000;
				nudOutputs.Value=szOutput;
				return;
			}
		}

		private void nudNumHiddenLayers_ValueChanged(object sender, System.EventArgs e)
		{
			nudNumHiddenLayers_TextChanged(sender, e);
		}

		private void nudNumHiddenLayers_TextChanged(object sender, System.EventArgs e)
		{
			numHiddenLayers=Convert.ToInt32(nudNumHiddenLayers.Value);

			// Unlike the other sizes, zero is allowed here, meaning no hidden layer; the cap is
			// 100.
			if (numHiddenLayers<0)
			{
				numHiddenLayers=0;
				nudNumHiddenLayers.Value=numHiddenLayers;
			}
			else if (numHiddenLayers>100)
			{
				numHiddenLayers=100;
				nudNumHiddenLayers.Value=numHiddenLayers;
				return;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// On a modal dialog, setting DialogResult to a value other than None closes it.
			DialogResult=DialogResult.Cancel;
		}
	}
}
