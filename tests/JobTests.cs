/*
 * Each test builds a fresh Phone, which creates the app from App.xaml, raises Launching and
 * navigates to MainPage. The test then drives the page with Touch and reads it through Screen or
 * the page's named fields. Start first resets MainPage's static fields and swaps the console, so
 * the music prompt reads the given answer and every "(plays …)" line lands in this test's own
 * writer. xUnit makes a new instance for each test, so output starts empty every time. Statics
 * such as MediaPlayer.State and Max_Delay carry over from test to test unless they are set again.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;
using HeartRate;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using Stubs;
using Xunit;

// Each job of the app, run through the phone stand-in as its Main starts it.
public class JobTests
{
	readonly StringWriter output = new StringWriter();

	Phone Start(bool music = false, string answer = "")
	{
		// These fields are static, so without resetting them a started page or muted sound left by
		// an earlier test would carry into this one.
		MainPage.Started = false;
		MainPage.SoundEnabled = true;
		Console.SetIn(new StringReader(answer));
		Console.SetOut(output);
		return new Phone(music);
	}

	[Fact]
	public void StartShowsInstructionsAndApplicationBar()
	{
		var phone = Start();
		Assert.Same(phone.Frame, phone.App.RootVisual);
		Assert.Equal("[Tap]\nTap the button in time with your pulse. Your pulse shows from the third tap.\n(reset /icons/appbar.refresh.rest.png)\n(sound /icons/appbar.soundcircle.active_1.png)\n", phone.Screen());
	}

	[Fact]
	public void MusicPromptKeepsOrTurnsOffSound()
	{
		Start(true, "ok");
		Assert.True(MainPage.SoundEnabled);
		Start(true, "cancel");
		Assert.False(MainPage.SoundEnabled);
	}

	[Fact]
	public void TapsShowPulseFromTheThirdAndZeroAfterLongInterval()
	{
		var phone = Start();
		var page = (MainPage)phone.Page;
		phone.Touch("Tap");
		Assert.Equal(Visibility.Collapsed, page.instructions.Visibility);
		Assert.Contains("(plays ekg.mp3)", output.ToString());
		Thread.Sleep(300);
		phone.Touch("Tap");
		Assert.Equal("", page.heartrate.Text);
		Thread.Sleep(300);
		phone.Touch("Tap");
		// Two gaps of about 300 ms give at most 60000 / 300 = 200 beats a minute; the lower bound
		// of 120 leaves room for sleeps and taps that run late.
		Assert.InRange(int.Parse(page.heartrate.Text.Replace("PULSE: ", "")), 120, 200);
		// With Max_Delay at 0, the 10 ms gap counts as too long and the reading drops to 0; it is
		// set back to 4 before the assert, so a failing assert doesn't leave 0 for other tests.
		MainPage.Max_Delay = 0;
		Thread.Sleep(10);
		phone.Touch("Tap");
		MainPage.Max_Delay = 4;
		Assert.Equal("PULSE: 0", page.heartrate.Text);
	}

	[Fact]
	public void ResetClearsReadingAndStartsTimingOver()
	{
		var phone = Start();
		var page = (MainPage)phone.Page;
		phone.Touch("Tap");
		phone.Touch("Tap");
		phone.Touch("Tap");
		phone.Touch("reset");
		Assert.Equal("", page.heartrate.Text);
		Assert.Equal(Visibility.Visible, page.instructions.Visibility);
		phone.Touch("Tap");
		phone.Touch("Tap");
		Assert.Equal("", page.heartrate.Text);
		Assert.Equal(Visibility.Collapsed, page.instructions.Visibility);
	}

	[Fact]
	public void SoundSwitchesBeepAndIcon()
	{
		var phone = Start();
		phone.Touch("sound");
		phone.Touch("Tap");
		Assert.DoesNotContain("plays", output.ToString());
		Assert.Contains("(sound /icons/appbar.soundcircle.rest_1.png)", phone.Screen());
		phone.Touch("sound");
		phone.Touch("Tap");
		Assert.Contains("(plays ekg.mp3)", output.ToString());
		Assert.Contains("(sound /icons/appbar.soundcircle.active_1.png)", phone.Screen());
	}

	[Fact]
	public void BackResumesMusicAndCloses()
	{
		var phone = Start(true, "ok");
		phone.Touch("Tap");
		Assert.Equal(MediaState.Paused, MediaPlayer.State);
		var closed = false;
		PhoneApplicationService.Current.Closing += (s, e) => closed = true;
		Assert.False(phone.Touch("back"));
		Assert.Equal(MediaState.Playing, MediaPlayer.State);
		Assert.True(closed);
	}

	[Fact]
	public void FaultsReachTheAppAndEndIt()
	{
		var phone = Start();
		Exception failed = null, unhandled = null;
		phone.Frame.NavigationFailed += (s, e) => failed = e.Exception;
		// Navigate raises NavigationFailed and then rethrows, so the test sees both the exception
		// passed to the handler and the throw.
		Assert.Throws<FileNotFoundException>(() => phone.Frame.Navigate(new Uri("/Missing.xaml", UriKind.Relative)));
		Assert.IsType<FileNotFoundException>(failed);
		phone.App.UnhandledException += (s, e) => unhandled = e.ExceptionObject;
		((MainPage)phone.Page).Tap.Tap += (s, e) => throw new InvalidOperationException();
		// Touch swallows only an exception the app marks handled; here the test expects it to
		// escape after UnhandledException has seen it.
		Assert.Throws<InvalidOperationException>(() => phone.Touch("Tap"));
		Assert.IsType<InvalidOperationException>(unhandled);
	}
}
