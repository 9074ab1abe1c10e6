using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PirnterUtility
{
    /// <summary>
    /// Builds the dialogs' controls in code, as InitializeLayout does for the main window. Captions
    /// are resource references, because windowInitial merges the language dictionary only after
    /// the dialog is constructed.
    /// </summary>
    static class DialogLayout
    {
        //a label captioned from the language dictionary
        public static Label Caption(string key)
        {
            Label label = new Label();
            label.MinWidth = 110;
            label.SetResourceReference(ContentControl.ContentProperty, key);
            return label;
        }

        //a button captioned from the language dictionary
        public static Button KeyButton(string key, RoutedEventHandler click)
        {
            Button button = new Button();
            button.MinWidth = 75;
            button.Margin = new Thickness(5);
            button.SetResourceReference(ContentControl.ContentProperty, key);
            button.Click += click;
            return button;
        }

        //elements side by side
        public static StackPanel Row(params UIElement[] elements)
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            foreach (UIElement element in elements)
                panel.Children.Add(element);
            return panel;
        }

        //sets the title and places the elements one under another
        public static void Build(Window window, string titleKey, params UIElement[] elements)
        {
            window.SetResourceReference(Window.TitleProperty, titleKey);
            window.SizeToContent = SizeToContent.WidthAndHeight;
            window.ResizeMode = ResizeMode.NoResize;
            StackPanel panel = Row(elements);
            panel.Orientation = Orientation.Vertical;
            panel.Margin = new Thickness(10);
            window.Content = panel;
        }
    }

    /// <summary>
    /// The wait shown while the printer restarts its interface: the notice and the seconds left.
    /// It closes itself once the wait has passed, or when the user closes it.
    /// </summary>
    class CountdownDialog : Window
    {
        private DispatcherTimer timer = new DispatcherTimer();
        private int countTimer;
        private Label CountLabel = new Label();

        public CountdownDialog(int seconds)
        {
            countTimer = seconds;
            CountLabel.Content = countTimer;
            DialogLayout.Build(this, "InterfaceRestartTitle",
                DialogLayout.Caption("InterfaceRestarting"),
                DialogLayout.Row(DialogLayout.Caption("SecondsLeft"), CountLabel),
                DialogLayout.KeyButton("OK", (sender, e) => Close()));
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_Tick;
            // the wait counts from when the dialog shows, not from when it was created
            Loaded += (sender, e) => timer.Start();
            Closed += (sender, e) => timer.Stop();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            countTimer--;
            CountLabel.Content = countTimer;
            if (countTimer <= 0)
            {
                Close();
            }
        }
    }
}
