using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;	// for the dll import

namespace Ummon
{
	/// <summary>
	/// Trains a net to map a seven-character window of text to the phoneme of the middle character.
	/// Each phoneme has up to two parts, and each part has a duration and a pitch point. Entries in
	/// phones are padded with three blank phonemes at each end.
	/// </summary>
	public class PhonemeTrainer : NTrainer
	{
		/// <summary>
		/// An output neuron counts as set only above this value. In each output group the first
		/// such neuron wins.
		/// </summary>
		private const double minActivation = 0.5;

		private int _neuronDuration1_Index;
		private int _neuronDuration2_Index;
		private int _neuronPitch1_Pos_Index;
		private int _neuronPitch1_Freq_Index;
		private int _neuronPitch2_Pos_Index;
		private int _neuronPitch2_Freq_Index;

		/// <summary>
		/// Matches each non-empty line, because with Multiline the $ stops before every '\n'.
		/// </summary>
		public static Regex rex = new Regex("(.+)$", RegexOptions.Multiline);

		[DllImport("dicodll.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
		public static extern string text2phoneme(string words);

		public ArrayList phones = null;

		public PhonemeTrainer(string fileName) : base()
		{
			Phoneme.Initialize();

			// One one-hot block of totalValidInputChars inputs for each of the seven window slots.
			_RequiredSzInput = Phoneme.totalValidInputChars * 7;
				// all the phonemes, pitch position + pitch duration are appended to the end of the output
			_RequiredSzOutput = (Phoneme.totalPhonemes + 20) * 2;

			_SuggestedSzHidden = _RequiredSzOutput;
			_SuggestedNumHiddenLayers = 1;


			// Output layout, with T = totalPhonemes: part-one phonemes at 0..T-1, part-two
			// phonemes at T..2T-1, then duration 1 (8), pitch 1 position (4), pitch 1 frequency
			// (8), and the same three groups for part two. That ends at 2T + 40 = (T + 20) * 2.
			// Example: T = 40 gives 80, 88, 92, 100, 108, 112 and an end of 120.
			int idx = Phoneme.totalPhonemes * 2;
			_neuronDuration1_Index = idx;

			idx += 8;	// length of duration
			_neuronPitch1_Pos_Index = idx;

			idx += 4;	// size of (10, 35, 60, 85)
			_neuronPitch1_Freq_Index = idx;

			idx += 8;	// size of (50, 70, ... 200)
			_neuronDuration2_Index = idx;

			idx += 8;
			_neuronPitch2_Pos_Index = idx;

			idx += 4;
			_neuronPitch2_Freq_Index = idx;

			phones = new ArrayList(4096);
			// pad three blank phonemes at the begining,
			// just so we don't have to special case the inputs and lookbacks
			padWhiteSpace();
			// assume suceeded

			_valid = true;
			// FromFile appends the text's phonemes after these leading blanks, then the three
			// trailing ones, and replaces _valid with its own result.
			FromFile(fileName);
		}

		/// <summary>
		/// Includes the six padding entries.
		/// </summary>
		public override int Count
		{
			get { return phones.Count;}
		}

		/// <summary>
		/// Option dialog button text
		/// </summary>
		public override string TypicalFileName
		{
			get { return "PhonemeTrainer.txt"; }
		}
		/// <summary>
		/// OpenFileDialog extension
		/// </summary>
		public override string TypicalFileExtension
		{
			get { return "txt"; }
		}

		public override string TrainerType
		{
			get { return "PhonemeTrainer"; }
		}

		public StringBuilder Pass(NNet net)
		{
			StringBuilder phoneString = new StringBuilder(32768);
			doNet(net, phoneString);
			return phoneString;
		}

		public override void Train(NNet net)
		{
			doNet(net, null);
		}

		/// <summary>
		/// With buffer null, trains the net on every phoneme. Otherwise it passes each window
		/// through the net and appends one line per decoded part, as "phone duration [pos freq]".
		/// Only indexes 3 to Count-4 are visited, so padding is never a target.
		/// </summary>
		public void doNet(NNet net, StringBuilder buffer)
		{
			Phoneme curPhoneme = null;
			string phone, pitch;
			double duration1;
			int curve1_Pos, curve1_Freq;
			double[] input = new double[RequiredInputSize];
			double[] output = new double[RequiredOutputSize];
			// charIndex[k] holds the input position of phones[pos - 3 + k], and slot k uses input
			// block k.
			int[] charIndex = new int[7];		// moving window, character positions

			// indexes of the output neurons set for the
			// current phoneme, cleared again before the next one
			int phone_1_idx = 0;			// phoneme of the first part
			int duration_1_idx = 0;
			int pitch_1_Pos = 0;
			int pitch_1_Freq = 0;
			int phone_2_idx = 0;			// phoneme of the second part
			int duration_2_idx = 0;
			int pitch_2_Pos = 0;
			int pitch_2_Freq = 0;

			int i;

			for (i = 0; i < RequiredInputSize; i++)
				input[i] = 0;
			// Primes slots 1..6 with phones[0..5]. The first loop step shifts them into 0..5 and
			// loads phones[6], giving the window for pos 3. This needs at least six entries in
			// phones.
			for (i = 0; i < 6; i++)	// 6 spaces, pad them as though none were taken
				charIndex[i + 1] = Phoneme.charToPos[((Phoneme)phones[i]).input];

			int numInputsBefore = 1 * Phoneme.totalValidInputChars;
			int numInputsBefore2 =  2 * Phoneme.totalValidInputChars;
			int numInputsBefore3 =  3 * Phoneme.totalValidInputChars;
			int numInputsBefore4 =  4 * Phoneme.totalValidInputChars;
			int numInputsBefore5 =  5 * Phoneme.totalValidInputChars;
			int numInputsBefore6 =  6 * Phoneme.totalValidInputChars;
			int end = phones.Count - 3;
			for (int pos = 3; pos < end; pos++)
			{
				// The old bits must be cleared before the shift. Clearing afterwards would leave
				// the previous step's bits set, giving more than one hot bit in a slot.
				input[charIndex[0]] = 0;
				input[charIndex[1] + numInputsBefore] = 0;
				input[charIndex[2] + numInputsBefore2] = 0;
				input[charIndex[3] + numInputsBefore3] = 0;
				input[charIndex[4] + numInputsBefore4] = 0;
				input[charIndex[5] + numInputsBefore5] = 0;
				input[charIndex[6] +  numInputsBefore6] = 0;

				charIndex[0] = charIndex[1];
				charIndex[1] = charIndex[2];
				charIndex[2] = charIndex[3];
				charIndex[3] = charIndex[4];
				charIndex[4] = charIndex[5];
				charIndex[5] = charIndex[6];
				// pos + 3 is at most Count - 1, since end is Count - 3.
				charIndex[6] = Phoneme.charToPos[((Phoneme)phones[pos + 3]).input];

				input[charIndex[0]] = 1;
				input[charIndex[1] + numInputsBefore] = 1;
				input[charIndex[2] + numInputsBefore2] = 1;
				input[charIndex[3] + numInputsBefore3] = 1;
				input[charIndex[4] + numInputsBefore4] = 1;
				input[charIndex[5] + numInputsBefore5] = 1;
				input[charIndex[6] +  numInputsBefore6] = 1;

				curPhoneme = (Phoneme)phones[pos];

				if ( buffer == null )
				{
					// Clears the previous phoneme's targets; the first time, this only zeroes
					// output[0]. For a one-part phoneme the part-two indexes keep their old values
					// but stay cleared, so no part-two neuron is set.
					output[phone_1_idx] = 0;
					output[phone_2_idx] = 0;
					output[duration_1_idx] = 0;
					output[duration_2_idx] = 0;
					output[pitch_1_Pos] = 0;
					output[pitch_1_Freq] = 0;
					output[pitch_2_Pos] = 0;
					output[pitch_2_Freq] = 0;

					phone_1_idx = curPhoneme.output1;
					duration_1_idx = curPhoneme.duration1 + _neuronDuration1_Index;
					pitch_1_Pos = curPhoneme.pitchCurve1_Pos + _neuronPitch1_Pos_Index;
					pitch_1_Freq = curPhoneme.pitchCurve1_Freq + _neuronPitch1_Freq_Index;

					output[phone_1_idx] = 1;
					output[duration_1_idx] = 1;
					output[pitch_1_Pos] = 1;
					output[pitch_1_Freq] = 1;

					if ( curPhoneme.hasTwoParts == true )
					{
						// Part-two phonemes sit in the second block of totalPhonemes neurons.
						phone_2_idx = curPhoneme.output2 + Phoneme.totalPhonemes;
						duration_2_idx = curPhoneme.duration2 + _neuronDuration2_Index;
						pitch_2_Pos = curPhoneme.pitchCurve2_Pos + _neuronPitch2_Pos_Index;
						pitch_2_Freq = curPhoneme.pitchCurve2_Freq + _neuronPitch2_Freq_Index;

						output[phone_2_idx] = 1;
						output[duration_2_idx] = 1;
						output[pitch_2_Pos] = 1;
						output[pitch_2_Freq] = 1;
					}

					net.Train(input, output);
				}
				else
				{
					net.Pass(input);
					// "_" and zero stand for a group where no neuron passed minActivation.
					phone = "_";
					duration1 = 0;
					curve1_Pos = 0;
					curve1_Freq = 0;

					for ( int output1idx = 0; output1idx < Phoneme.totalPhonemes; output1idx++ )
					{
						if ( net.Outputs[output1idx] > minActivation )
						{
							phone = Phoneme.toStringRep[output1idx];
							break;
						}
					}

					for ( int durationIdx = 0; durationIdx < 8; durationIdx++ )
					{
						if ( net.Outputs[durationIdx + _neuronDuration1_Index] > minActivation )
						{
							// Index 0..7 maps to 42, 54, ... 126.
							duration1 = durationIdx * 12 + 42;
							break;
						}
					}

					for ( int pitchPosIdx = 0; pitchPosIdx < 4; pitchPosIdx++ )
					{
						if ( net.Outputs[pitchPosIdx + _neuronPitch1_Pos_Index] > minActivation )
						{
							// Index 0..3 maps to 0, 25, 50, 75.
							curve1_Pos = pitchPosIdx * 25;
							break;
						}
					}

					for ( int pitchFreqIdx = 0; pitchFreqIdx < 8; pitchFreqIdx++ )
					{
						if ( net.Outputs[pitchFreqIdx + _neuronPitch1_Freq_Index] > minActivation )
						{
							// Index 0..7 maps to 50, 70, ... 190.
							curve1_Freq = pitchFreqIdx * 20 + 50;
							break;
						}
					}

					// don't output the pitch curve if it is at 0
					if ( curve1_Pos == 0 || curve1_Freq == 0 )
						pitch = "";
					else
						pitch = " " + curve1_Pos + " " + curve1_Freq;

					// The pitch pair is left out when position index 0 wins or when no position or
					// frequency neuron fires. A frequency that fired is at least 50.
					buffer.Append(phone + " " + duration1 + pitch + "\n");

					// The second line follows the source phoneme, not the net's outputs. So Pass
					// writes as many lines as the data has parts.
					if ( curPhoneme.hasTwoParts == true)
					{
						phone = "_";
						duration1 = 0;
						curve1_Pos = 0;
						curve1_Freq = 0;
						// second phoneme (follows next transition)
						for ( int output1idx = 0; output1idx < Phoneme.totalPhonemes; output1idx++ )
						{
							if ( net.Outputs[output1idx + Phoneme.totalPhonemes] > minActivation )
							{
								phone = Phoneme.toStringRep[output1idx];
								break;
							}
						}

						for ( int durationIdx = 0; durationIdx < 8; durationIdx++ )
						{
							if ( net.Outputs[durationIdx + _neuronDuration2_Index] > minActivation )
							{
								duration1 = durationIdx * 12 + 42;
								break;
							}
						}

						for ( int pitchPosIdx = 0; pitchPosIdx < 4; pitchPosIdx++ )
						{
							if ( net.Outputs[pitchPosIdx + _neuronPitch2_Pos_Index] > minActivation )
							{
								curve1_Pos = pitchPosIdx * 25;
								break;
							}
						}

						for ( int pitchFreqIdx = 0; pitchFreqIdx < 8; pitchFreqIdx++ )
						{
							if ( net.Outputs[pitchFreqIdx + _neuronPitch2_Freq_Index] > minActivation )
							{
								curve1_Freq = pitchFreqIdx * 20 + 50;
								break;
							}
						}

						// don't output the pitch curve if it is at 0
						if ( curve1_Pos == 0 || curve1_Freq == 0 )
							pitch = "";
						else
							pitch = " " + curve1_Pos + " " + curve1_Freq;
						buffer.Append(phone + " " + duration1 + pitch + "\n");
					}

				} // buffer != null
			}
		}

		/// <summary>
		/// Reads the file in blocks of readSize characters. Text up to a cut point goes to
		/// text2phoneme, and the returned lines are parsed into phones.
		/// </summary>
		public override void FromFile(string fileName)
		{
			_errorCode = 0;
			_errorString = new StringBuilder(1024);

			FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			StreamReader file = new StreamReader(f);

			#region read the text into phonemes

			char thisChar;

			const int readSize = 2048;

			char[] buffer = new char[readSize];
			int bufSize = readSize;
			int bufStart = 0;
			int read;

			// Each read fills from bufStart to the end of the buffer, after the carried-over text,
			// since bufStart + bufSize is always readSize.
			while( (read = file.Read(buffer, bufStart, bufSize)) != 0 )
			{
				// at the end of the file the read falls short: clear the rest,
				// so that no text from before is parsed again
				Array.Clear(buffer, bufStart + read, bufSize - read);

				// every time it reads, it massages the data in the buffer,
				// finds where the buffer can be cut (after a sentence, or
				// after a word if there are enough words), sends the text
				// before that point to get parsed into phonemes, and then
				// moves the left-over data back to the front of the buffer,
				// so that the next read fills the rest of it.

				string word = null;
				#region Massage input
				bool word_in_progress = false;	// means it has seen alpha more recently than space
				int word_count = 0;				// number of words ended so far
				int last_space = -1;			// index of most recent word end
				int whole_count = 0;			// number of sentences ended by . ! or ?
				int last_whole = 0;				// index of most recent sentence end
				int last_complete = 0;			// where the buffer is cut, 0 for none
				// The whole buffer is scanned, including cleared '\0' characters. These fall into
				// the last branch, become spaces and end a trailing word, so a file ending in a
				// word still counts it.
				for ( int i = 0; i < buffer.Length; i++)
				{
					thisChar = buffer[i];

					// sentence terminators
					if ( thisChar == '.' ||
						thisChar == '!' ||
						thisChar == '?'	)
					{
						if ( word_in_progress )
						{
							word_count++;
							whole_count++;
							last_space = i;
							last_whole = i;
							word_in_progress = false;
						}
						continue;
					}

					if ( thisChar == ' ' ||	// space
						thisChar == ',' || // comma
						thisChar == ';' || // semi
						thisChar == ':' // colon
						)
					{
						if ( word_in_progress )
						{
							word_count++;
							last_space = i;
						}
						word_in_progress = false;
						continue;
					}

					// first character of a new letter string
					if ( !word_in_progress )
					{
						if ( ( thisChar >= 'a' && thisChar <= 'z' ) || // lowercase alpha (numeric not valid input)
							( thisChar >= 'A' && thisChar <= 'Z' ) ||	// uppercase
							thisChar == '\'' ) // a few contractions
						{
							word_in_progress = true;
							continue;
						}
					}

					// characters that end a word and are blanked out
					if ( thisChar == '\t' || thisChar == '\n' ||
						thisChar == '\r' || thisChar == '"' ||
						thisChar == '(' || thisChar == ')' ||
						thisChar == '-' )
					{
						if ( word_in_progress )
						{
							word_count++;
							last_space = i;
							word_in_progress = false;
						}
						// everything left that SPE didn't accept
						buffer[i] = ' ';
					}
					else if (!word_in_progress ||
						((thisChar < 'A' || thisChar > 'Z') &&
						(thisChar < 'a' || thisChar > 'z') &&
						(thisChar != '\'')))
					{
						if ( word_in_progress )
						{
							word_count++;
							last_space = i;
							word_in_progress = false;
						}
						// everything else that wasn't a natrual word
						buffer[i] = ' ';
					}
				}
				#endregion

				// cut after the last sentence, or after the last word
				// if there are more than 8 words or the file has ended;
				// otherwise start over
				if ( whole_count > 0 && !file.EndOfStream )
				{
					// Mid-file the cut goes at the last sentence end. Once the file has ended it
					// goes at the last word end, so words after the last sentence are kept.
					last_complete = last_whole;
				}
				else if ( word_count > 8 || ( word_count > 0 && file.EndOfStream ) )
				{
					last_complete = last_space;
				}
				else
				{
					// The next read then overwrites the whole buffer, so this block's text is not
					// parsed.
					bufStart = 0;
					bufSize = readSize;
				}

				// A last_complete of 0 means no cut; a cut at index 0 is treated the same way.
				if ( last_complete != 0 )
				{
					// The character at the cut is neither sent nor carried over. Example: for "The
					// fox ran. A cat sat." at the end of the file, the cut is the final '.', and
					// 22 characters are sent.
					word = new string(buffer, 0, last_complete);
					bufSize = last_complete + 1;
					// The readSize - (last_complete + 1) leftover characters move to the front.
					// Example: a cut at 2000 carries 47 characters, and the next read fills 2001.
					bufStart = readSize - (last_complete + 1);

					// these are the leftover data, not part of a word
					for ( int idx1 = 0, idx2 = 1 + last_complete; idx2 < readSize; idx2++, idx1++ )
					{
						buffer[idx1] = buffer[idx2];
					}

					string tableResults = text2phoneme(word);

					FromString(tableResults);
				}
			}
			#endregion

			file.Close();
			padWhiteSpace();

			// succep
			_valid = (_errorCode == 0);

			_fileName = fileName;
		}

		/// <summary>
		/// Used to load dictionary phoneme sets. Since the phonemes come from a sentence,
		/// instead of a file, it is processed as such.
		/// </summary>
		/// <param name="sample"></param>
		public void FromString(string sample)
		{
			#region parse the results
			// get a line
			for (Match line = rex.Match(sample); line.Success; line = line.NextMatch() )
			{
				// Only a line with a '/' after its first character becomes a phoneme.
				if ( line.Value.IndexOf('/') > 0 )
				{
					Phoneme n = new Phoneme(line.Value);

					if ( n.hasTwoParts)
					{
						// A two-part phoneme takes the next line as its second part. If there is
						// none, or it lacks such a '/', the phoneme keeps one part, and that line
						// is not read again on its own.
						line = line.NextMatch();
						if ( !line.Success || line.Value.IndexOf('/') <= 0 )
						{
							n.hasTwoParts = false;
						}
						else
						{
							n.loadSecondPart(line.Value);
						}

					}
					phones.Add(n);
				}
			}
			#endregion
		}

		/// <summary>
		/// Loads in a phoneme file as specified by the format in the
		/// speaker's DLL file
		/// </summary>
		/// <param name="fileName"></param>
		public void FromPhonemeFile(string fileName)
		{
			// Appends after whatever is in phones, trailing blanks included, then adds three more
			// blanks. _valid is set true whatever was read.
			_errorCode = 0;
			_errorString = new StringBuilder(1024);

			FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			StreamReader file = new StreamReader(f);

			#region parse the phoneme file
			string curLine = file.ReadLine();
			while ( curLine != null )
			{
				if ( curLine.IndexOf('/') > 0 )
				{
					Phoneme n = new Phoneme(curLine);
					if ( n.hasTwoParts )
					{
						// Any next line becomes the second part, without FromString's '/' check.
						curLine = file.ReadLine();
						if ( curLine == null )
						{
							n.hasTwoParts = false;
						}
						else
						{
							n.loadSecondPart(curLine);
						}
					}
					phones.Add(n);
				}
				curLine = file.ReadLine();
			}
			#endregion

			file.Close();
			padWhiteSpace();
			// succep
			_valid = true;

			_fileName = fileName;
		}

		/// <summary>
		/// Writes every entry, padding included, one line per part, with the same scales doNet uses
		/// for decoding.
		/// </summary>
		public override void ToFile(string fileName)
		{
			FileStream f = new FileStream(fileName, FileMode.Create, FileAccess.Write);
			StreamWriter file = new StreamWriter(f);
			#region write the phonemes
			string phone;
			string  pitch;

			double duration1;
			int curve1_Pos;
			int curve1_Freq;

			Phoneme p;
			for ( int idx = 0; idx < phones.Count; idx ++ )
			{
				p = (Phoneme)phones[idx];

				phone = Phoneme.toStringRep[p.output1];
				// Example: index 3 gives 78.
				duration1 = p.duration1 * 12 + 42;
				curve1_Pos = p.pitchCurve1_Pos * 25;
				curve1_Freq = p.pitchCurve1_Freq * 20 + 50;

				if ( curve1_Pos == 0 || curve1_Freq == 0 )
					pitch = "";
				else
					pitch = " " + curve1_Pos + " " + curve1_Freq;

				file.Write(phone + " " + duration1 + pitch + "\n");

				if ( p.hasTwoParts )
				{
					phone = Phoneme.toStringRep[p.output2];
					duration1 = p.duration2 * 12 + 42;
					curve1_Pos = p.pitchCurve2_Pos * 25;
					curve1_Freq = p.pitchCurve2_Freq * 20 + 50;

					if ( curve1_Pos == 0 || curve1_Freq == 0 )
						pitch = "";
					else
						pitch = " " + curve1_Pos + " " + curve1_Freq;

					file.Write(phone + " " + duration1 + pitch + "\n");
				}
			}
			#endregion
			file.Close();
		}

		/// <summary>
		/// Appends three blank phonemes, so that the moving input window has
		/// padding around the valid data.
		/// </summary>
		public void padWhiteSpace()
		{
			// Three is how far the window in doNet reaches on each side of the middle character.
			for ( int idx = 0; idx < 3; idx++ )
				phones.Add(new Phoneme());
		}
	}
}
