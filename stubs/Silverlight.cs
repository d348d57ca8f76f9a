// Stand-in for the Silverlight classes that src/ and its XAML use: no layout, drawing or sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Markup;
using Microsoft.Xna.Framework.Media;

namespace System.Windows
{
	public enum Visibility { Visible, Collapsed }
	public enum MessageBoxButton { OKCancel }
	public enum MessageBoxResult { OK, Cancel }

	public class Application
	{
		public static Application Current { get; private set; }
		public SilverlightHost Host { get; } = new SilverlightHost();
		public UIElement RootVisual { get; set; }
		public List<object> ApplicationLifetimeObjects { get; } = new List<object>();
		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

		public Application()
		{
			Current = this;
		}

		public static void LoadComponent(object component, Uri resourceLocator) => Xaml.Load(component, resourceLocator);

		// Hands an exception to the app; true when the app handled it.
		internal bool Handled(Exception exception)
		{
			var e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = exception };
			UnhandledException?.Invoke(this, e);
			return e.Handled;
		}
	}

	public class SilverlightHost
	{
		public Settings Settings { get; } = new Settings();
	}

	public class Settings
	{
		public bool EnableFrameRateCounter { get; set; }
	}

	public class ApplicationUnhandledExceptionEventArgs : EventArgs
	{
		public Exception ExceptionObject { get; set; }
		public bool Handled { get; set; }
	}

	public static class MessageBox
	{
		// Asks on the console: "ok" is OK, anything else or no answer is Cancel.
		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
		{
			Console.WriteLine(caption + ": " + messageBoxText + " (ok/cancel)");
			return Console.ReadLine() == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel;
		}
	}

	public class UIElement
	{
		public Visibility Visibility { get; set; }
	}

	public class FrameworkElement : UIElement
	{
		internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

		public object FindName(string name) => Names.GetValueOrDefault(name);
	}
}

namespace System.Windows.Controls
{
	[ContentProperty("Children")]
	public class Panel : FrameworkElement
	{
		public List<UIElement> Children { get; } = new List<UIElement>();
	}

	public class Grid : Panel { }

	public class StackPanel : Panel { }

	public class TextBlock : FrameworkElement
	{
		public string Text { get; set; } = "";
	}

	public class TextBox : FrameworkElement
	{
		public string Text { get; set; } = "";
	}

	public class Button : FrameworkElement
	{
		public event EventHandler<GestureEventArgs> Tap;

		internal void OnTap() => Tap?.Invoke(this, new GestureEventArgs());
	}

	public class MediaElement : FrameworkElement
	{
		public Uri Source { get; set; }

		// Opens Source in the app's folder and pauses the phone's music, as the phone does.
		public void Play()
		{
			// A missing file throws FileNotFoundException in this stub, whereas Silverlight
			// reports a source that can't be opened through the MediaFailed event.
			File.OpenRead(Path.Combine(AppContext.BaseDirectory, Source.OriginalString)).Dispose();
			MediaPlayer.Pause();
			Console.WriteLine("(plays " + Source + ")");
		}

		/// <summary>
		/// Stop does nothing in this stub, unlike Silverlight, where it halts playback and returns
		/// to the start.
		/// </summary>
		public void Stop() { }
	}
}

namespace System.Windows.Media
{
	public class ImageBrush { }
}

namespace System.Windows.Media.Animation
{
	public class Storyboard { }
}

namespace System.Windows.Input
{
	public class GestureEventArgs : EventArgs { }
}

namespace System.Windows.Navigation
{
	public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

	public class NavigationEventArgs : EventArgs { }

	public class NavigationFailedEventArgs : EventArgs
	{
		public Exception Exception { get; set; }
	}
}

namespace System.Windows.Markup
{
	// Names the property that an element's children in XAML go to.
	public class ContentPropertyAttribute(string name) : Attribute
	{
		public string Name => name;
	}
}

namespace System.Windows.Documents { }

namespace System.Windows.Ink { }
