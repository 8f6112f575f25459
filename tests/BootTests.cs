/*
 * Starts with no expansion file, checks the download prompt, taps the button, then expects the
 * file written and the start level loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void J1_MissingExpansionFileIsFetchedByTheButtonThenLevelOneLoads()
	{
		Frames(1);
		Assert.Contains("Please press button to download cache.", GUI.labels);
		Do("touch 400 240");
		Do("untouch");
		Frames(3);
		Assert.True(File.Exists(Path.Combine(dir, "obb", "main.1.obb")));
		Assert.Equal("start", Application.loadedLevelName);
	}
}
