/*
 * Tests NNet in three ways: nets built in code are saved to XML and read back, malformed files are
 * refused, and nets are trained both through the NSetTrainer read from AndTrainer and in batch
 * from plain arrays. TempFile, InCommaCulture and AndTrainer are public static so NSetTrainerTests
 * can reuse them.
 */
using System;
using System.IO;
using System.Globalization;
using System.Threading;
using NUnit.Framework;

namespace Ummon.Tests
{
	[TestFixture]
	public class NNetTests
	{
		public static string TempFile(string contents)
		{
			// GetTempFileName creates an empty file with a unique name, and WriteAllText then
			// overwrites it, so each call yields a separate file.
			string fileName = Path.GetTempFileName();
			File.WriteAllText(fileName, contents);
			return fileName;
		}

		// Runs the action with a comma as the decimal mark, as on a German Windows.
		public static void InCommaCulture(ThreadStart action)
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			// The finally restores the caller's culture even when an assertion inside the action
			// fails, so later tests do not run under de-DE.
			try { action(); }
			finally { Thread.CurrentThread.CurrentCulture = culture; }
		}

		/// <summary>
		/// Each TrainSet holds a name, "train" or "test", three inputs and one output, matching the
		/// Layout sizes. The third input is always 1, and the output is 1 only when the first two
		/// inputs are both 1.
		/// </summary>
		public const string AndTrainer = "<?xml version=\"1.0\"?>\n<NSetTrainer>\n"
			+ "<Layout><RequiredInputSize>3</RequiredInputSize><RequiredOutputSize>1</RequiredOutputSize>"
			+ "<SuggestedHiddenLayerSize>8</SuggestedHiddenLayerSize><SuggestedNumHiddenLayers>1</SuggestedNumHiddenLayers></Layout>\n"
			+ "<TrainSet>none train 0 0 1 0</TrainSet>\n<TrainSet>left train 1 0 1 0</TrainSet>\n"
			+ "<TrainSet>right train 0 1 1 0</TrainSet>\n<TrainSet>both test 1 1 1 1</TrainSet>\n</NSetTrainer>\n";

		[Test]
		public void SavedNetReadsBackWithTheSameOutputs()
		{
			NNet net = new NNet(3, 2, 4, 2);
			double[] input = { 0.2, 0.9, 0.5 };
			net.Pass(input);
			double[] before = (double[])net.Outputs.Clone();
			string fileName = Path.GetTempFileName();

			// The net is saved under de-DE and loaded under the test's own culture, which checks
			// that written numbers do not follow the culture. The reloaded net must then give the
			// same outputs within 1e-12.
			InCommaCulture(delegate { net.ToXMLFile(fileName); });
			NNet loaded = new NNet(fileName);

			Assert.AreEqual(0, net.ErrorCode, net.ErrorString);
			Assert.IsTrue(loaded.isValid, loaded.ErrorString);
			Assert.AreEqual(4, loaded.HiddenSize);
			Assert.AreEqual(2, loaded.NumHiddenLayers);
			loaded.Pass(input);
			for (int i = 0; i < before.Length; i++)
				Assert.AreEqual(before[i], loaded.Outputs[i], 1e-12);

			// fileName is an existing file, so nothing can be created beneath it. The failed save
			// must set ErrorCode to -10 and keep FileName, and the next good save must reset
			// ErrorCode to 0.
			net.ToXMLFile(Path.Combine(fileName, "in-a-file.xml"));
			Assert.AreEqual(-10, net.ErrorCode);
			Assert.AreEqual(fileName, net.FileName);
			net.ToXMLFile(fileName);
			Assert.AreEqual(0, net.ErrorCode, net.ErrorString);
		}

		[Test]
		public void FileThatIsNotAnNNetIsRefused()
		{
			string trainerFileName = TempFile(AndTrainer);
			NNet trainerFile = new NNet(trainerFileName);
			Assert.IsFalse(trainerFile.isValid);
			StringAssert.Contains("is not a valid XML::NNet file", trainerFile.ErrorString);
			File.WriteAllText(trainerFileName, "");	// the refused file is closed

			string noDeclarationFileName = TempFile("<NNet></NNet>");
			NNet noDeclaration = new NNet(noDeclarationFileName);
			Assert.IsFalse(noDeclaration.isValid);
			StringAssert.Contains("is not a valid XML file", noDeclaration.ErrorString);
			File.WriteAllText(noDeclarationFileName, "");

			// 'zero' is the second weight yet is reported as weight #1, so the index in the
			// message counts from 0.
			NNet badWeight = new NNet(TempFile("<?xml version=\"1.0\"?><NNet><Layout><inputSize>2</inputSize>"
				+ "<outputSize>1</outputSize><hiddenLayerSize>1</hiddenLayerSize><numHiddenLayers>1</numHiddenLayers>"
				+ "</Layout><Weights>0.1 zero 0.3</Weights></NNet>"));
			Assert.IsFalse(badWeight.isValid);
			StringAssert.Contains("weight #1: 'zero'", badWeight.ErrorString);
		}

		[Test]
		public void IsWrongSizeComparesWithTheTrainer()
		{
			NSetTrainer trainer = new NSetTrainer(TempFile(AndTrainer));

			// 0 means the net fits the trainer. 1 marks a hidden size other than the suggested 8,
			// and 2 marks an input count other than the required 3.
			Assert.AreEqual(0, new NNet(3, 1, 8, 1).isWrongSize(trainer));
			Assert.AreEqual(1, new NNet(3, 1, 5, 1).isWrongSize(trainer));
			Assert.AreEqual(2, new NNet(2, 1, 8, 1).isWrongSize(trainer));
		}

		[Test]
		public void TrainingBringsEachOutputToItsTarget()
		{
			NSetTrainer trainer = new NSetTrainer(TempFile(AndTrainer));
			// The "both" set is read as a test set, so it is switched on here to make all four
			// sets train.
			trainer[3].useForTraining = true;
			NNet net = new NNet(3, 1, 8, 1);

			for (int session = 0; session < 5000; session++)
				trainer.Train(net);

			for (int s = 0; s < trainer.Count; s++)
			{
				net.Pass(trainer[s].input);
				Assert.AreEqual(trainer[s].output[0], net.Outputs[0], 0.2, trainer[s].name);
			}
		}

		[Test]
		public void BatchTrainingErrorShrinks()
		{
			double[][] inputs = { new double[] { 0, 1 }, new double[] { 1, 0 } };
			double[][] outputs = { new double[] { 0.9, 0.1 }, new double[] { 0.1, 0.9 } };
			NNet net = new NNet(2, 2, 3, 1);

			double first = net.Train(1, 2, inputs, outputs);
			net.Train(500, 2, inputs, outputs);
			double later = net.Train(1, 2, inputs, outputs);

			Assert.Less(later, first / 2);
		}
	}
}
