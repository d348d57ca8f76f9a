/*
 * Measures a pulse from the user's taps on the screen. Each tap after the first stores the seconds
 * since the previous tap in a sliding window, and once the window holds Ilosc_Czasow intervals the
 * page shows beats per minute. A tap can also replay an ekg sound. The app bar buttons reset the
 * measurement or toggle the sound, and the back key resumes music if a tap happened while it was
 * playing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Phone.Shell;

namespace HeartRate
{
	public partial class MainPage : PhoneApplicationPage
	{
		public static int Max_Delay = 4;
		public static int Ilosc_Czasow = 2;
		public static int Ilosc_Pulsow = Ilosc_Czasow-1;
		public static bool SoundEnabled = true;
		public static bool Started = false;
		MediaElement ambienceSound=new MediaElement();
		Stopwatch Stoper = new Stopwatch();
		List<float> Odstepy = new List<float>();
		public int Counter;
		bool MusicPaused;

		// Constructor
		public MainPage()
		{
			InitializeComponent();

			// If music is playing, the user chooses between the app's sound and the music; Cancel
			// turns the app sound off.
			if (MediaPlayer.State == MediaState.Playing)
			{
				MessageBoxResult Resume = MessageBox.Show("If you want to continue with application sound and pause Zune music press OK.", "Additional soundeffects", MessageBoxButton.OKCancel);
				if (Resume == MessageBoxResult.OK)
				{
					LayoutRoot.Children.Add(ambienceSound);
					this.ambienceSound.Source = new System.Uri("ekg.mp3",System.UriKind.Relative);
					this.ambienceSound.Visibility = System.Windows.Visibility.Collapsed;
				}
				else
				{
					SoundEnabled = false;
				}
			}			
			FrameworkDispatcher.Update();
			// Adds the sound element when the dialog branch did not (no music playing, or Cancel),
			// so it is present even with sound off.
			if (!LayoutRoot.Children.Contains(ambienceSound))
			{
				LayoutRoot.Children.Add(ambienceSound);
				this.ambienceSound.Source = new System.Uri("ekg.mp3", System.UriKind.Relative);
				this.ambienceSound.Visibility = System.Windows.Visibility.Collapsed;
			}
		}

		private void Tap_Tap(object sender, System.Windows.Input.GestureEventArgs e)
		{
			if (!Started)
			{
				instructions.Visibility = Visibility.Collapsed;
				Started = true;
			}
			if (SoundEnabled)
			{
				if (LayoutRoot.Children.Contains(ambienceSound))
				{
					if (MediaPlayer.State == MediaState.Playing)
						MusicPaused = true;
					ambienceSound.Stop();
					ambienceSound.Play(); 
				}
			}
			// The first tap only starts the stopwatch; later taps store the elapsed interval,
			// dropping the oldest when the window is full.
			if (Stoper.IsRunning)
			{
				if (Odstepy.Count == Ilosc_Czasow)
					Odstepy.RemoveAt(0);
				Odstepy.Add((float)Stoper.ElapsedMilliseconds/1000);
				Stoper.Reset();
				Stoper.Stop();
			}
			Stoper.Start();
			if (Odstepy.Count == Ilosc_Czasow)
			{
				int Heartrate;
				// A last gap over Max_Delay seconds shows 0. Example: intervals 0.8 and 1.0 sum to
				// 1.8, and 60/1.8*2 = 66.7, truncated to 66.
				if (Odstepy.Last() > Max_Delay)
					Heartrate = 0;
				else
					Heartrate = (int)((60 / Odstepy.Sum()) * Ilosc_Czasow);
				heartrate.Text = "PULSE: " + Convert.ToString(Heartrate);
			} 
			Counter++;
		}

		/// <summary>
		/// Clears the display, stopwatch and intervals, so the next tap starts a fresh measurement.
		/// </summary>
		private void ApplicationBarIconButton_Click(object sender, EventArgs e)
		{
			heartrate.Text = "";
			instructions.Visibility = Visibility.Visible;
			Started = false;
			Counter = 0;
			Stoper.Reset();
			Stoper.Stop();
			if(Odstepy.Count>0)
				Odstepy.RemoveRange(0,Odstepy.Count);
		}

		private void Sound_Toggle(object sender, EventArgs e)
		{
			// Expects the sound toggle to be the second app bar button.
			ApplicationBarIconButton button = (ApplicationBarIconButton)ApplicationBar.Buttons[1];
			if (SoundEnabled)
			{
				SoundEnabled = false;
				if(button!=null)
				button.IconUri = new Uri("/icons/appbar.soundcircle.rest_1.png", UriKind.Relative);
			}
			else
			{
				SoundEnabled = true;
				if (button != null)
				button.IconUri = new Uri("/icons/appbar.soundcircle.active_1.png", UriKind.Relative);
			}
		}
		/// <summary>
		/// Leaves e uncancelled, so the back navigation still proceeds.
		/// </summary>
		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
		{
			if (MusicPaused)
				MediaPlayer.Resume();
		}
	}
}
