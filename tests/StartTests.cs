using System.IO;
using NUnit.Framework;

public class StartTests : Scene {
	[Test]
	public void AdminMakesTheDefaultTimelineAndShowsIt() {
		Load("Admin");
		string screen = Run("wait 1", "dump AdminScreen");
		StringAssert.Contains("text \"Energy Trails1\"", screen);
		StringAssert.Contains("text \"Big Bang2\"", screen);
		StringAssert.Contains("text \"Line Connect\"", screen);
		Assert.That(File.Exists(Path.Combine(dataPath, "settings/timeline.dat")));
	}
}
