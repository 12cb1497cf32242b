/*
 * Checks that an NSetTrainer written by ToFile loads back with the same layout and sets. It also
 * checks that the constructor refuses a bad number, the wrong root element, a missing XML
 * declaration or a missing file, and reports this through isValid, ErrorString and ErrorCode.
 */
using System;
using System.IO;
using NUnit.Framework;

namespace Ummon.Tests
{
	[TestFixture]
	public class NSetTrainerTests
	{
		[Test]
		public void DumpedTrainerLoadsBackWithItsSets()
		{
			NSetTrainer trainer = new NSetTrainer(NNetTests.TempFile(NNetTests.AndTrainer));
			// The edited value 0.25 must be what gets written, and under de-DE it would print as
			// 0,25 if the writer followed the culture.
			trainer[0].input[0] = 0.25;
			string fileName = Path.GetTempFileName();

			// A save to a path beneath a file must fail with ErrorCode -10 before the real save is
			// tried.
			trainer.ToFile(Path.Combine(fileName, "in-a-file.xml"));
			Assert.AreEqual(-10, trainer.ErrorCode);
			NNetTests.InCommaCulture(delegate { trainer.ToFile(fileName); });
			NSetTrainer loaded = new NSetTrainer(fileName);

			Assert.AreEqual(0, trainer.ErrorCode, trainer.ErrorString);
			Assert.IsTrue(loaded.isValid, loaded.ErrorString);
			Assert.AreEqual(fileName, loaded.FileName);
			Assert.AreEqual(3, loaded.RequiredInputSize);
			Assert.AreEqual(8, loaded.SuggestedHiddenSize);
			Assert.AreEqual(trainer.Count, loaded.Count);
			for (int s = 0; s < trainer.Count; s++)
			{
				Assert.AreEqual(trainer[s].name, loaded[s].name);
				Assert.AreEqual(trainer[s].useForTraining, loaded[s].useForTraining, trainer[s].name);
				Assert.AreEqual(trainer[s].input, loaded[s].input);
				Assert.AreEqual(trainer[s].output, loaded[s].output);
			}
			// The "both" set is marked test in AndTrainer, so it must reload with useForTraining
			// false.
			Assert.IsFalse(loaded[3].useForTraining);
		}

		[Test]
		public void BrokenTrainerFileIsRefused()
		{
			NSetTrainer badNumber = new NSetTrainer(NNetTests.TempFile(
				NNetTests.AndTrainer.Replace("left train 1 0 1 0", "left train 1 x 1 0")));
			Assert.IsFalse(badNumber.isValid);
			// 'x' is the second input value of "left" yet is reported as input #1, so indices in
			// the message count from 0.
			StringAssert.Contains("input #1: 'x'", badNumber.ErrorString);

			string netFileName = NNetTests.TempFile("<?xml version=\"1.0\"?><NNet></NNet>");
			NSetTrainer netFile = new NSetTrainer(netFileName);
			Assert.IsFalse(netFile.isValid);
			StringAssert.Contains("is not a valid XML::NSetTrainer file", netFile.ErrorString);
			File.WriteAllText(netFileName, "");	// the refused file is closed

			string noDeclarationFileName = NNetTests.TempFile("<NSetTrainer></NSetTrainer>");
			NSetTrainer noDeclaration = new NSetTrainer(noDeclarationFileName);
			Assert.IsFalse(noDeclaration.isValid);
			File.WriteAllText(noDeclarationFileName, "");

			NSetTrainer missing = new NSetTrainer(Path.Combine(Path.GetTempPath(), "no-such-trainer.xml"));
			Assert.IsFalse(missing.isValid);
			// A missing file gives ErrorCode 10, unlike the -10 of a failed save.
			Assert.AreEqual(10, missing.ErrorCode);
		}
	}
}
