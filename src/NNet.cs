/*
 * Builds a fully connected feed-forward neural network of sigmoid units, trains it by
 * back-propagation, and saves it to or loads it from an XML file. The layer sizes come from the
 * constructor or from the Layout elements of a file; allocateNet turns them into _szLayer, and
 * allocateMatrix creates the jagged neuron array with random weights. Pass pushes one sample
 * forward and stores each neuron's sum and act, and the single-sample Train calls Pass and then
 * walks back through the layers, setting err and adjusting weights in place. Each weight lives in
 * the sending neuron: _matrix[i][j].wt[k] links neuron j of layer i to neuron k of layer i+1. File
 * errors in ToXMLFile and FromXMLFile are recorded in _errorCode and _errorString, not thrown, and
 * isValid reports whether the net was built or loaded.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml; 

namespace Ummon {
	//////////////////////////////////////////////////////////////////////////
	//  Neural Network class
	////////////////// 

	public partial class NNet {
		
		public readonly System.Globalization.NumberStyles sharedStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite;
		/// <summary>
		/// Used by FromXMLFile to parse the Layout integers, so surrounding whitespace, a sign and
		/// thousands separators are accepted.
		/// </summary>
		public readonly System.Globalization.NumberStyles intStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign;
		public readonly System.Globalization.NumberStyles hexStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier;
		/// <summary>
		/// Used with the invariant culture to parse weights, so exponent forms such as "1E-05",
		/// written by double.ToString, read back.
		/// </summary>
		public readonly System.Globalization.NumberStyles dblStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent;
		public readonly System.Globalization.NumberStyles bytStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign;

		private string _xmlFileName=null;
		/// <summary>
		/// These four sizes are the only input to allocateNet; FromXMLFile fills them from the file
		/// before the Weights text is reached.
		/// </summary>
		private int _szInput = 0;
		private int _szHidden = 0;
		private int _szOutput = 0;
		private int _NumHiddenLayers = 0;

		////////////////////////////////////////////////////////
		//  A single neuron's state
		/////////////// 
		public struct NEURON {
			public double act;		// activity in neuron, output from sigmoid
			public double sum;		// activity in neuron, sum of wts
			public double err;		// training - neuron error
			/// <summary>
			/// Its length equals the size of the next layer; neurons of the output layer get null
			/// because no layer follows them.
			/// </summary>
			public double[] wt;		// weights to each jth neuron in next layer
		} 

		////////////////////////////////////////////////////////
		//  Member variables:
		///////////////////// 
		int			_numLayersTotal		= 0;
		/// <summary>
		/// Scales every weight change in the single-sample Train.
		/// </summary>
		double		_plasticity			= 0.4;			// learning rate

		/// <summary>
		/// Indexed [layer][neuron]; layer 0 holds the inputs and layer _numLayersTotal-1 holds the
		/// outputs.
		/// </summary>
		public NEURON[][] _matrix		= null;			// all neurons in net 
		/// <summary>
		/// Has one entry more than there are layers, and that last entry is 0, so allocateMatrix
		/// can read _szLayer[i+1] for the output layer and give it no weights.
		/// </summary>
		int[] 		_szLayer		= null;			// 0 to numLayersTotal
		/// <summary>
		/// The same array is overwritten by each Pass, so a caller that keeps a reference sees the
		/// latest results.
		/// </summary>
		public double[] 	Outputs			= null;			// output layer

		////////////////////// 
		# region Constructors

		////////////////////////////////////////////////////////
		//  Constructor for Empty net of a given size 
		/////////////////////
		public NNet(int inputSize, int outputSize, int hiddenLayerSize, int numHiddenLayers) {
			_valid = false;
			_szInput = inputSize;
			_szOutput = outputSize;
			_szHidden = hiddenLayerSize;
			_NumHiddenLayers = numHiddenLayers;
			allocateNet();
			_valid = true;
		}

		/// <summary>
		/// Does not throw on a bad file; the caller must check isValid and ErrorString afterwards.
		/// </summary>
		public NNet(string xmlFileName) {
			_valid = false;
			FromXMLFile(xmlFileName);
		}


		/// <summary>
		/// Example: input 3, hidden 5, numHiddenLayers 2 and output 1 give _numLayersTotal 4 and
		/// _szLayer {3, 5, 5, 1, 0}. Zero hidden layers gives two layers, but hiddenLayerSize must
		/// still be positive to pass the check.
		/// </summary>
		private void allocateNet() {
			if (_szInput  <= 0 || _szHidden <= 0 || _szOutput <= 0) {
				throw new System.Exception("All neuron layers must have a positive size.");
			}
			_numLayersTotal = _NumHiddenLayers + 2; 
			_szLayer = new int[_numLayersTotal+1]; 
			Outputs = new double [_szOutput];
			_szLayer[0] = _szInput;
			_szLayer[_numLayersTotal - 1] = _szOutput;
			_szLayer[_numLayersTotal] = 0;
			for (int i = 1; i < _numLayersTotal - 1; i++) {
				_szLayer[i] = _szHidden;
			}
			
			allocateMatrix();
		}


		////////////////////////////////////////////////////////
		//  Memory allocation for net
		/////////////////////
		#region Creation and deletion

		private void allocateMatrix() {
			// Every weight starts uniformly in [-0.2, 0.2), which keeps first sums small and the
			// sigmoid near its steep middle.
			_matrix =new NEURON[_numLayersTotal][];
			for (int i = 0; i < _numLayersTotal; i++) {
				_matrix[i] = new NEURON[_szLayer[i]];
				for (int j = 0; j < _szLayer[i]; j++) {
					// k first holds the next layer's size to decide whether weights exist, then is
					// reused as the loop index.
					int k = _szLayer[i+1];
					if (k > 0){
						_matrix[i][j].wt =new double[k];
						for (k = 0; k < _szLayer[i+1]; k++) {
							_matrix[i][j].wt[k] = prand(-0.2, 0.2);
						}
					} else {
						_matrix[i][j].wt = null;
					}
				}
			}
		}

		#endregion Constructors

		#region Network access

		////////////////////////////////////////////////////
		//  Help with Properties:
		////////////////
		public int InputSize  { get { return _szInput ; } }
		public int OutputSize { get { return _szOutput ; } }
		public int HiddenSize { get { return _szHidden ; } }
		public int NumHiddenLayers { get { return _NumHiddenLayers; } }
		// error handling:
		private bool _valid = false;
		public bool isValid { get { return _valid; } }
		public string FileName { get { return _xmlFileName; } set { _xmlFileName = value;} }		
		private int _errorCode = 0;
		public int ErrorCode { get { return _errorCode; } }		
		private StringBuilder _errorString = new StringBuilder(2001);
		public string ErrorString { get { return _errorString.ToString(); } }		
		#endregion

		#region Private implementation functions

		System.Random random = null;
		/// <summary>
		/// Creates one Random per net on first use; the lock makes NextDouble calls on it take
		/// turns.
		/// </summary>
		private double getRandom() {
			double retVal;
			if (random == null) {
				random = new Random();
			}
			lock (random) {
				retVal = random.NextDouble();
			}
			return retVal;
		}

		////////////////////////////////////////////////////
		//  Return a float between given ranges
		//////////////// 
		private double prand(double lowerBound, double upperBound) {
			// Maps [0, 1) onto [lowerBound, upperBound): with -0.2 and 0.2, a draw of 0.75 gives
			// 0.75 * 0.4 - 0.2 = 0.1.
			double num = getRandom() * (upperBound - lowerBound);
			num = num + lowerBound;
			return num;
		}

		////////////////////////////////////////////////////
		//  Compute the Sigmoid function
		///////////////// 
		private double sigmoid(double x) {

			// Inputs below -100 become -95 and inputs above 100 become 95; at that size the result
			// is already within about e^-95 of 0 or 1.
			if ( x < -100) {
				x = -95;
			}
			
			if ( x > 100 ) {
				x = 95;
			}
			
			return 1 / (Math.Exp(-x) + 1);
		} 

		/// <summary>
		/// Takes the pre-activation sum, not the activity: for x = 0, a = 0.5 and the slope is
		/// 0.25, its peak.
		/// </summary>
		private double sigmoidDerivative(double x) {
			double a = sigmoid(x);
			return a * (1-a);
		}
		#endregion Private implementation functions
		#endregion constructors, properties, etc.
		#region Public Methods
		////////////////////////////////////////////////////////
		//  Make one pass through the network
		/////////////////////
		public void Pass(double[] sampleInputs) {
			
			// sampleInputs needs at least _szInput entries; any extra are ignored. Input neurons
			// take the raw value with no sigmoid.
			for (int i = 0; i < _szInput; i++) {
				_matrix[0][i].act = sampleInputs[i];
			}
			
			// Each neuron's sum is the dot product of the previous layer's activities with weight
			// j held by each of those neurons; the sum is cleared first because it keeps the last
			// sample's value.
			for (int I = 1; I < _numLayersTotal; I++) {
				for (int j = 0; j < _szLayer[I]; j++) {
					_matrix[I][j].sum = 0;
					for (int k = 0; k < _szLayer[I - 1]; k++) {
						_matrix[I][j].sum += 
							_matrix[I - 1][k].act * _matrix[I - 1][k].wt[j];
					}
					_matrix[I][j].act = sigmoid(_matrix[I][j].sum);
				}
			}

			for (int i = 0; i < _szLayer[_numLayersTotal-1]; i++) {
				Outputs[i] = _matrix[_numLayersTotal-1][i].act;
			}

		}


		////////////////////////////////////////////////////////
		//  Train the net, return pseudo-rsquared value
		/////////////////////
		public double Train(int numTrials, 
							int numSamples, 
							double[][] inputSets, 
							double[][] outputSets) {
			
			// Returns the sum of squared output err values over every sample of every trial,
			// unnormalized; err is the back-propagation delta, which includes the sigmoid slope,
			// not the raw difference. The err read here was set during this sample's Train call.
			double pseudoRSquared = 0;
			// do numTrial passes, learning from each sets of data.
			for( int times = 0; times < numTrials; times++ ) {
				
				// Learn from each input/output pair
				for (int i = 0; i < numSamples; i++) {
					// pass the data and learn from it
					this.Train(inputSets[i], outputSets[i]);
					
					// Measure performance
					for(int j = 0; j < _szOutput; j++) {
						pseudoRSquared += Math.Pow( _matrix[_numLayersTotal-1][j].err, 2 );
					}
				}
			}
			return pseudoRSquared;
		}


		////////////////////////////////////////////////////////
		//  Learn from one input/output pair (back-propagation)
		/////////////////////
		public void Train(double[] sampleInputs, double[] sampleOutputs) {
			// The forward pass must come first so that act and sum describe this sample before
			// errors are taken from them.
			Pass(sampleInputs);

			int O = _numLayersTotal - 1;
			for (int j = 0; j < _szOutput; j++) {
				// Example: target 1, act 0.8 gives slope 0.8 * 0.2 = 0.16, so err = 0.2 * 0.16 =
				// 0.032.
				_matrix[O][j].err = (sampleOutputs[j] - _matrix[O][j].act) * sigmoidDerivative(_matrix[O][j].sum);
			}

			// Runs from the last hidden layer down to the input layer. For each weight, the error
			// is first carried back through its current value and only then is the weight changed,
			// so the propagated error uses weights from before this step.
			for (int I = O - 1; I >= 0; I--) {
				for (int j = 0; j < _szLayer[I]; j++) {
					double sum = 0;
					for (int k = 0; k < _szLayer[I + 1]; k++) {
						sum += _matrix[I + 1][k].err * _matrix[I][j].wt[k];
						// Example: plasticity 0.4, downstream err 0.032 and own act 0.5 add 0.4 *
						// 0.032 * 0.5 = 0.0064 to the weight.
						_matrix[I][j].wt[k] += _plasticity * _matrix[I + 1][k].err * _matrix[I][j].act;
					}
					_matrix[I][j].err = sum * sigmoidDerivative(_matrix[I][j].sum);
				}
			}
		}


		#endregion Public Methods

		#region XML ToFro

		// Write an error string
		public void loadError(string theName, System.Exception e) {
			// Messages pile up in _errorString; code 10 marks a load failure, and FromXMLFile
			// treats any nonzero code as failure.
			_errorString.Append("XML Input encountered an error at "+
				theName + ": " + e.Message + "\n");
			_errorCode = 10;
		}

		public void saveError(string theName, System.Exception e) {
			_errorString.Append("XML Output encountered an error at "+
				theName + ": " + e.Message + "\n");
			// Negative code marks a save failure, keeping it apart from load codes.
			_errorCode = -10;
		}

		// Write XML file
		public void ToXMLFile(string xmlFileName ) {
			// Writes Layout and then every weight as one text block, ordered by layer, then source
			// neuron, then target neuron, the order FromXMLFile reads back. Errors are cleared
			// first, so only this call's messages remain.
			XmlTextWriter writer = null;
			
			try {
				_errorCode = 0;
				_errorString = new StringBuilder(2001);
				writer = new XmlTextWriter(xmlFileName, null);
				writer.Formatting = System.Xml.Formatting.Indented;

				writer.WriteStartDocument();
				writer.WriteStartElement("NNet");
				// file metainformation
				writer.WriteStartElement("Layout");
				writer.WriteElementString("inputSize", _szInput.ToString());
				writer.WriteElementString("outputSize", _szOutput.ToString());
				writer.WriteElementString("hiddenLayerSize", _szHidden.ToString());
				writer.WriteElementString("numHiddenLayers", _NumHiddenLayers.ToString());
				writer.WriteEndElement(); 

				writer.WriteStartElement("Weights");
				for (int i = 0; i < _numLayersTotal - 1; i++) {
					writer.WriteString("\n");
					for (int j = 0; j < _szLayer[i]; j++) {
						writer.WriteString("\n");
						for (int k = 0; k < _szLayer[i+1]; k++) {
							writer.WriteString("\t");
							// Invariant culture keeps '.' as the decimal point in any locale; the
							// padding is only for looks, since the reader splits on whitespace.
							writer.WriteString(_matrix[i][j].wt[k].ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(20, ' '));
						}
					}
				}
				writer.WriteString("\n\n");
				writer.WriteEndElement();
				writer.WriteEndElement(); 
				writer.WriteEndDocument(); 
				writer.Close();
			}
			catch (System.Exception e) {
				try {
					if (writer != null) { writer.Close(); }
				}
				catch {
				}
				saveError( xmlFileName, e );
				return;
			}
			// FileName changes only after a complete write; the catch block returns before this.
			_xmlFileName = xmlFileName;
		}
		// Read XML file
		public void FromXMLFile(string xmlFileName ) {
			// Everything is cleared first so a failed load cannot leave an older net looking
			// usable; _valid is set again only at the end, when no error was recorded.
			_valid = false;			// disable
			_szInput   = 0;			// reset
			_szOutput  = 0;
			_szHidden  = 0;
			_NumHiddenLayers = 0;
			_szLayer   = null;
			_matrix    = null;
			Outputs    = null;
			XmlTextReader reader = null;
			try {
				_errorCode = 0;
				_errorString = new StringBuilder(2001);

				// find the first element node
				reader = new XmlTextReader(xmlFileName);
				reader.XmlResolver = null;
				// Skips nodes with an empty name; the first named node must be the XML
				// declaration, whose name is "xml", or the file is rejected with code 2.
				while (reader.Name == "") { reader.Read(); }

				// Compare with this node's name
				if (reader.Name.ToLower() != "xml") {
					//error
					_errorCode = 2;
					_errorString.Append("File "+xmlFileName+" is not a valid XML file.\n");
					reader.Close();
					return;
				}

				// Search for NNet element
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.Element && 
						reader.Name.ToLower() == "nnet") {
						// reader moves to next element
						break;
					}
				}

				// Reaching the end means no NNet element was found.
				if (reader.EOF) {
					// error
					_errorCode = 2;
					_errorString.Append("File "+xmlFileName+" is empty, or is not a valid XML::NNet file.\n");
					reader.Close();
					return;
				}
				
				// parse Net file 
				string theName = "";
				// Text nodes are read according to the last element name seen, so Layout values
				// must come before the Weights text, which allocates the net from them.
				while (reader.Read()) {
					switch (reader.NodeType) {
					case XmlNodeType.Element:
						theName = reader.Name.ToLower();
						break;
					case XmlNodeType.Text:
						string str;
						int I,j,k;
						switch( theName ) {
						case "inputsize":
							try {
								_szInput = int.Parse(reader.Value, intStyle);
							}
							catch (System.Exception e) {
								loadError(theName, e);
							}
							break;
						case "outputsize":
							try {
								_szOutput = int.Parse(reader.Value, intStyle);
							}
							catch (System.Exception e) {
								loadError(theName, e);
							}
							break;
						case "hiddenlayersize":
							try {
								_szHidden = int.Parse(reader.Value, intStyle);
							}
							catch (System.Exception e) {
								loadError(theName, e);
							}
							break;
						case "numhiddenlayers":
							try {
								_NumHiddenLayers = int.Parse(reader.Value, intStyle);
							}
							catch (System.Exception e) {
								loadError(theName, e);
							}
							break;
						case "weights":
							try {
								// Throws if a Layout size is missing or not positive; the catch
								// below records it. Allocation draws random weights, and the loop
								// below overwrites them.
								allocateNet();
								// get each string
								str = reader.Value.Trim();
								// \s already matches newlines, so any run of whitespace separates
								// two numbers.
								string[] nums = Regex.Split(str, @"[\s\n]+");
								
								// convert to double
								int m = 0;	// counter through string of weights
								for (I = 0; I < _numLayersTotal - 1; I++) {
									for (j = 0; j < _szLayer[I]; j++) {
										for (k = 0; k < _szLayer[I+1]; k++) {
											try {
												// Extra numbers after the last required weight are
												// ignored. Too few numbers makes nums[m] fail, and
												// that exception reaches the outer catch of this
												// case.
												_matrix[I][j].wt[k] = double.Parse(nums[m], dblStyle, System.Globalization.CultureInfo.InvariantCulture);
											}
											catch (System.Exception e) {
												loadError("At: weight #"+m+": '"+nums[m]+"'", e); 
												// Parsing stops at the first bad weight; the outer
												// catch adds a second message for the Weights
												// element.
												throw e;  // can't recover.
											}
											m++;
										}
									}
								}
							}
							catch (System.Exception e) {
								loadError("Weights: "+theName, e);
							}
							break;
						}
						break;
						
					case XmlNodeType.Attribute:
					case XmlNodeType.EndElement:
						break;
					}
				}
				reader.Close();
			}
			catch (System.Exception e) {
				try {
					if (reader != null) { reader.Close(); }
				}
				catch {
				}
				loadError( xmlFileName, e );
			}
			// Only an error-free load makes the net usable and records its file name.
			if (_errorCode == 0) {
				_valid = true;
				_xmlFileName = xmlFileName;
			}
		}
		#endregion
		/// <summary>
		/// Returns 0 when all four sizes match the trainer, 1 when only the hidden layout differs,
		/// and 2 when input or output size differs.
		/// </summary>
		public int isWrongSize(NTrainer trainer) {
			// 0 : works well
			// 1 : hasn't got the right size
			// 2 : has got wrong input/output
			if (_szInput == trainer.RequiredInputSize && _szOutput == trainer.RequiredOutputSize) {
				if (_szHidden == trainer.SuggestedHiddenSize && _NumHiddenLayers == trainer.SuggestedNumHiddenLayers) {
					return 0;
				} else {
					return 1;
				}
			} else {
				return 2;
			}
		}
		
	} 
}
