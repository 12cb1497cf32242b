/*
 * Supplies training examples to an NNet. The abstract NTrainer holds the layout a net must match,
 * a file interface and error reporting; NSetTrainer keeps labelled input/output pairs in an
 * ArrayList, loads them from XML and saves them back, and trains a net by passing each pair
 * flagged for training once through NNet.Train. Loading follows the same pattern as
 * NNet.FromXMLFile: errors are recorded in _errorCode and _errorString, and isValid becomes true
 * only when the whole file was read with code 0. Layout elements must come before TrainSet
 * elements, because their sizes decide how many numbers each set takes.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml; 

namespace Ummon {
	//////////////////////////////////////////////////////////////////////////
	//  NTrainer Abstract Base Class
	////////////////// 
	public abstract class NTrainer {
		protected string _fileName = null;
		public abstract int Count {get; }
		public abstract string TypicalFileName {get; }
		public abstract string TypicalFileExtension {get; }
		public abstract string TrainerType { get; }
		/// <summary>
		/// Subclasses present their samples to the net; NSetTrainer calls the single-sample
		/// NNet.Train for each selected pair.
		/// </summary>
		public abstract void Train(NNet net);
		public abstract void FromFile(string fileName);
		public abstract void ToFile(string fileName);

		/// <summary>
		/// NNet.isWrongSize treats an input or output mismatch as code 2 and a hidden-layout
		/// mismatch as code 1.
		/// </summary>
		protected int _RequiredSzInput = 0;
		protected int _SuggestedSzHidden = 0;
		protected int _RequiredSzOutput = 0;
		protected int _SuggestedNumHiddenLayers = 0;

		public readonly System.Globalization.NumberStyles sharedStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite;
		public readonly System.Globalization.NumberStyles intStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign;
		public readonly System.Globalization.NumberStyles hexStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowHexSpecifier;
		public readonly System.Globalization.NumberStyles dblStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowExponent;
		public readonly System.Globalization.NumberStyles bytStyle = System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign;
		
		public int RequiredInputSize { get { return _RequiredSzInput; } }
		public int RequiredOutputSize { get { return _RequiredSzOutput; } }
		public int SuggestedHiddenSize { get { return _SuggestedSzHidden; } }
		public int SuggestedNumHiddenLayers { get { return _SuggestedNumHiddenLayers; } }
		// error handling:
		protected bool _valid = false;
		public bool isValid { get { return _valid; } }
		public string FileName { get { return _fileName; } set { _fileName = value;} }		
		protected int _errorCode = 0;
		public int ErrorCode { get { return _errorCode; } }			
		/// <summary>
		/// Stays null until FromFile or ToFile runs, so ErrorString, loadError and saveError need
		/// one of them called first; the NSetTrainer constructor does this.
		/// </summary>
		protected StringBuilder _errorString = null;
		public string ErrorString { get { return _errorString.ToString(); } }		

		public void loadError(string theName, System.Exception e) {
			_errorString.Append("Trainer Input encountered an error at "+
				theName + ": " + e.Message + "\n");
			// Code 10 marks a load failure; FromFile counts any nonzero code as failure.
			_errorCode = 10;
		}

		public void saveError(string theName, System.Exception e) {
			_errorString.Append("Trainer Output encountered an error at "+
				theName + ": " + e.Message + "\n");
			_errorCode = -10;
		}

	} 

	//////////////////////////////////////////////////////////////////////////
	//  NSetTrainer class
	//  Stores arrays of NSetTrainer.TrainSet objects that
	//  can be read from a file, stored in already label I/O
	//  pairs.
	//  
	//////////////////
	public class NSetTrainer : NTrainer {
		#region Sub-classes
		////////////////////////////////////////////////////////
		//  TrainSet class
		/////////////// 
		public class TrainSet {
			public string name;
			public double[] input;
			public double[] output;
			public bool useForTraining;
	
			/// <summary>
			/// Both arrays start zero-filled; name stays null and useForTraining false until set.
			/// </summary>
			public TrainSet(int numInputs, int numOutputs) {
				input  = new double[numInputs];
				output = new double[numOutputs];
			}
	
			/// <summary>
			/// Makes new arrays and copies their values, so changes to the copy do not reach other.
			/// </summary>
			public TrainSet(TrainSet other) {
				name  = other.name;
				useForTraining = other.useForTraining;
				input  = new double[other.input.Length];
				output = new double[other.output.Length];
				Array.Copy(other.input, 0, input, 0, input.Length);
				Array.Copy(other.output, 0, output, 0, output.Length);
			}
		} 
		#endregion Sub-Classes
	
		////////////////////////////////////////////////////////
		//  Member variables:
		///////////////////// 
		ArrayList _db = null;
		public NSetTrainer(string fileName) {
			FromFile(fileName);
		}

		# region Network Access
		
		public TrainSet this[int setIndex] { get { return (TrainSet) _db[setIndex]; } }
		public override int Count { get {return _db.Count; } }
		public override string TypicalFileName { get {return "NSetTrainer.xml"; } }
		public override string TypicalFileExtension { get {return "xml"; } }
		public override string TrainerType { get { return "NSetTrainer"; } }

		public void Add(TrainSet newSet) {
			this._db.Add(newSet);
		}

		/// <summary>
		/// One pass in stored order; sets marked "test" are skipped and no error measure is
		/// returned.
		/// </summary>
		public override void Train(NNet net) {
			for(int i = 0; i < this.Count; i++) {
				if ( this[i].useForTraining ) {
					net.Train( this[i].input, this[i].output );
				}
			}
		}
		#endregion
		#region XML ToFro
		////////////////////////////////////////////////////////
		//  Save NSetTrainer.db members to file
		/////////////////////
		public override void ToFile(string fileName) {
			// Each TrainSet is written as name, tab, "train" or "test", then the inputs, then the
			// outputs. FromFile splits on whitespace, so a name must contain none to read back.
			// Only _RequiredSzInput and _RequiredSzOutput values of each set are written.
			XmlTextWriter writer = null;
			
			try {
				_errorCode = 0;
				_errorString = new StringBuilder(2001);
				writer = new XmlTextWriter(fileName, null);
				writer.Formatting = System.Xml.Formatting.Indented;

				writer.WriteStartDocument();
				writer.WriteStartElement("NSetTrainer");
				// metainformation
				writer.WriteStartElement("Layout");
				writer.WriteElementString("RequiredInputSize", _RequiredSzInput.ToString());
				writer.WriteElementString("RequiredOutputSize", _RequiredSzOutput.ToString());
				writer.WriteElementString("SuggestedHiddenLayerSize", _SuggestedSzHidden.ToString());
				writer.WriteElementString("SuggestedNumHiddenLayers", _SuggestedNumHiddenLayers.ToString());
				writer.WriteEndElement(); 

				for (int i = 0; i < _db.Count; i++) {
					writer.WriteStartElement("TrainSet");
					// The Order attribute is written for readers of the file; FromFile loads sets
					// in document order and does not read it.
					writer.WriteAttributeString("", "Order", null, i.ToString());
					writer.WriteString("\n");
					writer.WriteString(((TrainSet)_db[i]).name);
					writer.WriteString("\t");
					writer.WriteString(((TrainSet)_db[i]).useForTraining ? "train" : "test");
					writer.WriteString("\n");
					// inputs
					for (int j = 0; j < _RequiredSzInput; j++) {
						writer.WriteString(" ");
						writer.WriteString(((TrainSet)_db[i]).input[j].ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(20, ' '));
					}
					writer.WriteString("\n");
					// outputs 
					for (int j = 0; j < _RequiredSzOutput; j++) {
						writer.WriteString(" ");
						writer.WriteString(((TrainSet)_db[i]).output[j].ToString(System.Globalization.CultureInfo.InvariantCulture).PadLeft(20, ' '));
					}
					writer.WriteString("\n  ");
					writer.WriteEndElement();
				}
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
				saveError( fileName, e );
				return;
			}
			_fileName = fileName;
		}

		////////////////////////////////////////////////////////
		//  Load NSetTrainer from file
		/////////////////////
		public override void FromFile(string fileName) {
			// When the file has no suggestions, a single hidden layer of 20 neurons is assumed.
			_valid = false;		// disable object, unless everything works out
			_RequiredSzInput = 0;	// reset given attributes
			_RequiredSzOutput = 0;
			_SuggestedNumHiddenLayers = 1;
			_SuggestedSzHidden = 20;

			XmlTextReader reader = null;
			try {
				_errorCode = 0;
				_errorString = new StringBuilder(2001);

				// find the first element node
				reader = new XmlTextReader(fileName);
				reader.XmlResolver = null;
				// Same header check as NNet.FromXMLFile: the first named node must be the XML
				// declaration.
				while (reader.Name == "") { reader.Read(); }

				// Compare with this node's name
				if (reader.Name.ToLower() != "xml") {
					//error
					_errorCode = 2;
					_errorString.Append("File "+fileName+" is not a valid XML file.\n");
					reader.Close();
					return;
				}

				// Search for NSetTrainer element
				while (reader.Read()) {
					if (reader.NodeType == XmlNodeType.Element && 
						reader.Name.ToLower() == "nsettrainer") {
						// reader moves to next element
						break;
					}
				}

				if (reader.EOF) {
					// error
					_errorCode = 2;
					_errorString.Append("File "+fileName+" is empty, or is not a valid XML::NSetTrainer file.\n");
					reader.Close();
					return;
				}
				
				// parse NSetTrainer file 
				TrainSet temp; 
				string theName = "";
				// The list is replaced on each load, so earlier sets are dropped.
				_db = new ArrayList(32);
				while (reader.Read()) {
					switch (reader.NodeType) {
					case XmlNodeType.Element:
						theName = reader.Name.ToLower();
						break;
					case XmlNodeType.Text:
						switch( theName ) {
						case "requiredinputsize":
							try { _RequiredSzInput = int.Parse(reader.Value, intStyle); }
							catch (System.Exception e) { loadError(theName, e); }
							break;
						case "requiredoutputsize":
							try { _RequiredSzOutput = int.Parse(reader.Value, intStyle); }
							catch (System.Exception e) { loadError(theName, e); }
							break;
						case "suggestedhiddenlayersize":
							try { _SuggestedSzHidden = int.Parse(reader.Value, intStyle); }
							catch (System.Exception e) { loadError(theName, e); }
							break;
						case "suggestednumhiddenlayers":
							try { _SuggestedNumHiddenLayers = int.Parse(reader.Value, intStyle); }
							catch (System.Exception e) { loadError(theName, e); }
							break;
						case "trainset":
							try {
								// Uses sizes already read from Layout; without them the arrays
								// have length 0 and only name and flag are read.
								temp = new TrainSet(_RequiredSzInput, _RequiredSzOutput);
								
								// get each string
								string[] nums = Regex.Split(reader.Value.Trim(), @"[\s\n]+");
								
								int i = 0;
								// TrainSet.name  (string)
								temp.name = nums[i++];
								// TrainSet.useForTraining (bool)
								temp.useForTraining = Regex.IsMatch(nums[i], "train");
								i++;
								// TrainSet.input (double[])
								int j;
								// Example: input size 2, output size 1 and text "a train 0.5 1 0"
								// give name "a", training true, input {0.5, 1} and output {0}.
								for (j = 0; j < _RequiredSzInput; j++) {
									try {
										temp.input[j] = double.Parse(nums[i], dblStyle, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch (System.Exception e) {
										loadError("At: input #"+j+": '"+nums[i]+"'", e); 
										throw e;  // can't recover.
									}
									i++;
								}
								// TrainSet.output (double[])
								for (j = 0; j < this._RequiredSzOutput; j++) {
									try {
										temp.output[j] = double.Parse(nums[i], dblStyle, System.Globalization.CultureInfo.InvariantCulture);
									}
									catch (System.Exception e) {
										loadError("At: output #"+j+": '"+nums[i]+"'", e); 
										throw e;  // can't recover.
									}
									i++;
								}
								//add to NSetTrainerset
								_db.Add(temp);
							}
							catch (System.Exception e) {
								// A failing set is not added; later sets are still parsed, but
								// error code 10 keeps the whole load invalid.
								loadError("TrainSet: "+theName, e);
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
				loadError( fileName, e );
			}
			// Only an error-free load marks the trainer valid and records its file name.
			if (_errorCode == 0) {
				_valid = true;
				_fileName = fileName;
			}
		}
		#endregion
	}
}
