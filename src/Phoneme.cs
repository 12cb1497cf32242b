using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Ummon
{
	/// <summary>
	/// One entry of the phoneme database. Its first part comes from one line, and an optional
	/// second part comes from a following line.
	/// </summary>
	internal class Phoneme
	{
		#region tables, initialization, members and constructor

		public static Hashtable toIntRep = null;
		public static string[] toStringRep = null;
		public static byte[] charToPos = null;
		public static Regex getPitch = null;
		/// <summary>
		/// Matches the length of toStringRep.
		/// </summary>
		public static int totalPhonemes = 45;
		/// <summary>
		/// Matches the codes 0..33 that charToPos produces.
		/// </summary>
		public static int totalValidInputChars = 34;

		public char input;
		public int output1;
		public int output2;
		public int duration1;
		public int duration2;
		public int pitchCurve1_Pos;
		public int pitchCurve1_Freq;
		public int pitchCurve2_Pos;
		public int pitchCurve2_Freq;
		public bool hasTwoParts;

		public static void Initialize()
		{
			// Runs only once, and must run before any database line is parsed, since the
			// constructors use toIntRep and getPitch.
			if ( toStringRep != null )
				return;

			toStringRep = new string[] {
					"_", "p", "p_h", "t",  "t_h",  "4",
					"k", "k_h", "b", "d",  "g",
					"f", "s",   "S",  "tS", "T",  "v",
					"z", "Z",   "dZ", "D",  "m",  "n",
					"N", "l",   "r",  "j",  "w",
					"h", "r=",  "i",  "A",  "O",
					"u", "I",   "E",  "{",  "V",
					"U", "@",   "EI", "AI", "OI",
					"@U","aU"
			};

			int a;
			toIntRep = new Hashtable(513);
			// Each symbol maps to its position in the list, so "p" gives 1 and "_" gives 0.
			for ( a = 0; a < toStringRep.Length; a++ )
				toIntRep[toStringRep[a]] = a;


			//speakers read input one character at a time
			//a=1 ... z=26 A=1 ... Z=26

			//'=27 ,=28 ;=29  :=30 .=31 ! =32  ?=33
			//everything else maps to 0, like a space

			charToPos = new byte[256];

			for ( int c = 0; c < 256; c++ )
				charToPos[c] = 0;
			for ( char c = 'a'; c <= 'z'; c++ )
				charToPos[c] = (byte)(1 + c - 'a');
			for ( char c = 'A'; c <= 'Z'; c++ )
				charToPos[c] = (byte)(1 + c - 'A');
			charToPos[' '] = 0;
			charToPos['\''] = 27;
			charToPos[','] = 28;
			charToPos[';'] = 29;
			charToPos[':'] = 30;
			charToPos['.'] = 31;
			charToPos['!'] = 32;
			charToPos['?'] = 33;

			// Matches "(pos, freq)" with optional blanks. Literal spaces in the pattern are
			// ignored because of IgnorePatternWhitespace.
			getPitch = new Regex(@"\( \s*(\d+),\s*(\d+)\s* \)", RegexOptions.IgnorePatternWhitespace);
		}
		public Phoneme(string databaseString)
		{
			#region parse a phoneme

			// databaseString is one line of the phoneme
			// database, its fields separated by '/'.
			// A phoneme may take a second line, which
			// is read by loadSecondPart.
			//
			// The first set is the start of a voice, when you
			// see the phoneme, the second set is how
			// to go from the first to the end of the phoneme

			string[] parts = databaseString.Split('/');

			input = parts[0][0];
			object obj = toIntRep[parts[1]];
			// An unknown symbol becomes 0, the same as "_".
			output1 = (obj == null) ? 0 : (int)obj;
			// A field of "0" marks a phoneme whose second part comes from the next line.
			hasTwoParts = (parts[2] == "0");

			// the speaker enforces the following value constraints

			duration1 = (int)Convert.ToDouble(parts[3]);

			// Integer division truncates toward zero: 90 gives (90-42)/12 = 4. The result is kept
			// in 0..7.
			duration1 = (duration1 - 42) / 12;
			if ( duration1 < 0 )
				duration1 = 0;
			else if ( duration1 > 7 )
				duration1 = 7;

			Match m = getPitch.Match(parts[4]);
			// Without a match, both pitch values stay 0, which is below their clamped ranges.
			if ( m.Success )
			{
				pitchCurve1_Pos = Convert.ToInt32(m.Groups[1].Value);

				pitchCurve1_Freq = Convert.ToInt32(m.Groups[2].Value);

				// 60 gives (60-10)/25 = 2, and the result is kept in 1..3. For frequency, 150
				// gives (150-50)/20 = 5, kept in 1..7.
				pitchCurve1_Pos = (pitchCurve1_Pos - 10) / 25;
				if ( pitchCurve1_Pos < 1 )
					pitchCurve1_Pos = 1;
				else if ( pitchCurve1_Pos > 3 )
					pitchCurve1_Pos = 3;

				pitchCurve1_Freq = (pitchCurve1_Freq - 50) / 20;
				if ( pitchCurve1_Freq < 1 )
					pitchCurve1_Freq = 1;
				else if ( pitchCurve1_Freq > 7 )
					pitchCurve1_Freq = 7;
			}

			output2 = 0;
			duration2 = 0;
			pitchCurve2_Pos = 0;
			pitchCurve2_Freq = 0;
			#endregion
		}

		/// <summary>
		/// Only fields 1, 3 and 4 are read, and the character and the part flag stay those of the
		/// first line.
		/// </summary>
		public void loadSecondPart(string databaseString)
		{
			#region parse a phoneme

			// databaseString is the second database line of
			// a two-part phoneme: how to go from the first
			// set to the end of the phoneme

			string[] parts = databaseString.Split('/');

			object obj = toIntRep[parts[1]];
			output2 = (obj == null) ? 0 : (int)obj;

			// the speaker enforces the following value constraints

			duration2 = (int)Convert.ToDouble(parts[3]);

			duration2 = (duration2 - 42) / 12;
			if ( duration2 < 0 )
				duration2 = 0;
			else if ( duration2 > 7 )
				duration2 = 7;


			Match m = getPitch.Match(parts[4]);
			if ( m.Success )
			{
				pitchCurve2_Pos = Convert.ToInt32(m.Groups[1].Value);

				pitchCurve2_Freq = Convert.ToInt32(m.Groups[2].Value);

				pitchCurve2_Pos = (pitchCurve2_Pos - 10) / 25;
				if ( pitchCurve2_Pos < 1 )
					pitchCurve2_Pos = 1;
				else if ( pitchCurve2_Pos > 3 )
					pitchCurve2_Pos = 3;

				pitchCurve2_Freq = (pitchCurve2_Freq - 50) / 20;
				if ( pitchCurve2_Freq < 1 )
					pitchCurve2_Freq = 1;
				else if ( pitchCurve2_Freq > 7 )
					pitchCurve2_Freq = 7;
			}

			#endregion
		}

		public Phoneme()
		{
			input = ' ';
			output1 = 0;
			duration1 = 0;
			pitchCurve1_Pos = 0;
			pitchCurve1_Freq = 0;

			hasTwoParts = false;

			output2 = 0;
			duration2 = 0;
			pitchCurve2_Pos = 0;
			pitchCurve2_Freq = 0;
		}


		#endregion
	}
}
