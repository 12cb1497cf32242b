using System;
using System.IO;
using System.Text;
using NUnit.Framework;

namespace Ummon.Tests
{
	[TestFixture]
	public class PhonemeTrainerTests
	{
		// FromFile sends the text before the last sentence end to text2phoneme
		const string Sentences = "The fox ran. A cat sat.";
		/// <summary>
		/// The file ends at the first read, so the cut falls at the last word end, the final '.',
		/// which is dropped. That leaves 22 of the 23 characters.
		/// </summary>
		const int Kept = 22;

		static string Lines(string text)
		{
			return text.Replace("\r", "").TrimEnd('\n');
		}

		[Test]
		public void TextFileBecomesAPhonemePerCharacter()
		{
			PhonemeTrainer trainer = new PhonemeTrainer(NNetTests.TempFile(Sentences));

			Assert.IsTrue(trainer.isValid);
			// Three blanks on each side of the 22 entries.
			Assert.AreEqual(3 + Kept + 3, trainer.Count);

			// the x of "fox" sounds as two phonemes, k and s
			string compare = Path.GetTempFileName();
			trainer.ToFile(compare);
			string[] written = Lines(File.ReadAllText(compare)).Split('\n');
			// ToFile writes every entry, padding too, plus the second line for the two-part x.
			Assert.AreEqual(trainer.Count + 1, written.Length);
			// After three blank lines, index 6 of the text is the x.
			StringAssert.StartsWith("k ", written[3 + 6]);
			StringAssert.StartsWith("s ", written[3 + 7]);
		}

		[Test]
		public void LongTextIsParsedOnceToItsEnd()
		{
			// longer than one read; the words after the last sentence end count too
			StringBuilder text = new StringBuilder();
			// 230 * 13 + 9 = 2999 characters, more than one read of 2048.
			for (int i = 0; i < 230; i++)
				text.Append("The fox ran. ");
			text.Append("A cat sat");

			PhonemeTrainer trainer = new PhonemeTrainer(NNetTests.TempFile(text.ToString()));

			// only the sentence end where the first read was cut is left out
			Assert.AreEqual(3 + text.Length - 1 + 3, trainer.Count);
		}

		[Test]
		public void PassWritesALinePerPhoneme()
		{
			PhonemeTrainer trainer = new PhonemeTrainer(NNetTests.TempFile(Sentences));
			NNet net = new NNet(trainer.RequiredInputSize, trainer.RequiredOutputSize,
				trainer.SuggestedHiddenSize, trainer.SuggestedNumHiddenLayers);

			trainer.Train(net);
			string[] lines = Lines(trainer.Pass(net).ToString()).Split('\n');

			// Pass covers only the 22 text entries, plus the second line for x.
			Assert.AreEqual(Kept + 1, lines.Length);
			foreach (string line in lines)
				StringAssert.IsMatch(@"^\S+ \d+( \d+ \d+)?$", line);
		}

		[Test]
		public void PhonemeFileAddsItsPhonemes()
		{
			PhonemeTrainer trainer = new PhonemeTrainer(NNetTests.TempFile(Sentences));
			int before = trainer.Count;

			// Three lines make two phonemes, since one takes the next line as its second part.
			// Three blanks are then added.
			trainer.FromPhonemeFile(NNetTests.TempFile("a/{/1/90/(50,150)\nx/k/0/54/(10,140)\nx/s/1/66/(10,140)\n"));

			Assert.AreEqual(before + 2 + 3, trainer.Count);
			Assert.IsTrue(trainer.isValid);
		}
	}
}
