using System;
using System.Windows;
using Ralvovex.Controls;
using MessageBox = Ralvovex.Controls.MessageBox;

namespace ControlsExample
{
    /// <summary>
    /// Shows a MessageBox and an InputBox and prints the answers. WPF windows need Windows to run.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The MessageBox icons load from pack://application: URIs, which need an Application;
            // explicit shutdown keeps it from shutting down when the first box closes.
            Application app = new Application();
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            MessageBoxResult answer = MessageBox.Show("Do you want to enter a number?", "ControlsExample",
                MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
            Console.WriteLine("MessageBox answer: " + answer);

            if (answer == MessageBoxResult.Yes)
            {
                object value = InputBox.ShowDialog("Type a decimal number:", "ControlsExample", true,
                    InputBoxType.Decimal, "");
                Console.WriteLine("InputBox value: " + (value == null ? "(none)" : value + " (" + value.GetType().Name + ")"));
            }
        }
    }
}
