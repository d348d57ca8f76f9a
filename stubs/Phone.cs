// Stand-in for the phone: Microsoft.Phone, XNA's media player and the device, on the console.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Phone.Controls
{
	public class PhoneApplicationFrame : UIElement
	{
		public object Content { get; private set; }
		public event NavigatedEventHandler Navigated;
		public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

		// Creates the x:Class of the XAML file; a failure goes to NavigationFailed, then on.
		public void Navigate(Uri source)
		{
			try
			{
				Content = Xaml.Create(source.OriginalString.TrimStart('/'));
			}
			catch (Exception x)
			{
				NavigationFailed?.Invoke(this, new NavigationFailedEventArgs { Exception = x });
				throw;
			}
			Navigated?.Invoke(this, new NavigationEventArgs());
		}
	}

	[ContentProperty("Content")]
	public class PhoneApplicationPage : FrameworkElement
	{
		public UIElement Content { get; set; }
		public ApplicationBar ApplicationBar { get; set; }

		protected virtual void OnBackKeyPress(CancelEventArgs e) { }

		// The back key; true when the page lets it leave.
		internal bool Back()
		{
			var e = new CancelEventArgs();
			OnBackKeyPress(e);
			return !e.Cancel;
		}
	}
}

namespace Microsoft.Phone.Shell
{
	public class PhoneApplicationService
	{
		public static PhoneApplicationService Current { get; private set; }
		public event EventHandler<LaunchingEventArgs> Launching;
		public event EventHandler<ActivatedEventArgs> Activated;
		public event EventHandler<DeactivatedEventArgs> Deactivated;
		public event EventHandler<ClosingEventArgs> Closing;

		public PhoneApplicationService()
		{
			Current = this;
		}

		internal void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());

		internal void Close() => Closing?.Invoke(this, new ClosingEventArgs());
	}

	public class LaunchingEventArgs : EventArgs { }

	public class ActivatedEventArgs : EventArgs { }

	public class DeactivatedEventArgs : EventArgs { }

	public class ClosingEventArgs : EventArgs { }

	[ContentProperty("Buttons")]
	public class ApplicationBar
	{
		public List<object> Buttons { get; } = new List<object>();
	}

	public class ApplicationBarIconButton
	{
		public Uri IconUri { get; set; }
		public string Text { get; set; }
		public event EventHandler Click;

		internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
	}
}

namespace Microsoft.Xna.Framework
{
	public static class FrameworkDispatcher
	{
		public static void Update() { }
	}
}

namespace Microsoft.Xna.Framework.Media
{
	public enum MediaState { Stopped, Playing, Paused }

	// The phone's own music: the phone sets State, and an app's sound pauses it.
	public static class MediaPlayer
	{
		public static MediaState State { get; internal set; }

		public static void Pause() => State = State == MediaState.Playing ? MediaState.Paused : State;

		public static void Resume() => State = State == MediaState.Paused ? MediaState.Playing : State;
	}
}

namespace Microsoft.Xna.Framework.Input { }

namespace Microsoft.Devices { }

namespace Stubs
{
	// The phone's part: starts the app, shows its page as text and hands on one touch a line.
	public class Phone
	{
		public readonly Application App;
		public readonly PhoneApplicationFrame Frame;

		public PhoneApplicationPage Page => (PhoneApplicationPage)Frame.Content;

		public Phone(bool music)
		{
			MediaPlayer.State = music ? MediaState.Playing : MediaState.Stopped;
			App = (Application)Xaml.Create("App.xaml");
			PhoneApplicationService.Current.Launch();
			Frame = (PhoneApplicationFrame)App.GetType().GetProperty("RootFrame").GetValue(App);
			Frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
		}

		// Visible texts and buttons, then the application bar.
		public string Screen()
		{
			var screen = "";
			foreach (var (name, o) in Page.Names)
			{
				var text = o is Button ? "[" + name + "]" : (o as TextBlock)?.Text ?? (o as TextBox)?.Text;
				if (o is UIElement { Visibility: Visibility.Visible } && !string.IsNullOrEmpty(text))
					screen += text + "\n";
			}
			foreach (ApplicationBarIconButton b in Page.ApplicationBar.Buttons)
				screen += "(" + b.Text + " " + b.IconUri + ")\n";
			return screen;
		}

		// A button's x:Name, an application bar button's text or "back"; false once the app has closed.
		public bool Touch(string line)
		{
			try
			{
				if (line == "back" && Page.Back())
				{
					PhoneApplicationService.Current.Close();
					return false;
				}
				(Page.FindName(line) as Button)?.OnTap();
				foreach (ApplicationBarIconButton b in Page.ApplicationBar.Buttons)
					if (b.Text == line)
						b.OnClick();
			}
			catch (Exception x) when (App.Handled(x))
			{
			}
			return true;
		}

		// --music: the phone's music plays when the app starts.
		static void Main(string[] args)
		{
			var phone = new Phone(args.Contains("--music"));
			do
				Console.Write(phone.Screen());
			while (Console.ReadLine() is string line && phone.Touch(line));
		}
	}
}
