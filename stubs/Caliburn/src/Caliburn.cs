// Stand-in for the parts of Caliburn 1.x the console client uses: the framework's start-up, and messages attached in XAML
// ("[Event Click] = [Action DoActionLogin]") that call the named method of the element's data context when the event
// is raised.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.caliburnproject.org", "Caliburn.PresentationFramework")]

namespace Caliburn.Core
{
    public class CoreConfiguration
    {
        /// <summary>
        /// Nothing to start here: each attached message hooks its event when the XAML sets it.
        /// </summary>
        public void Start()
        {
        }
    }

    public static class CaliburnFramework
    {
        public static CoreConfiguration ConfigureCore()
        {
            return new CoreConfiguration();
        }
    }
}

namespace Caliburn.PresentationFramework
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Caliburn.Core;

    public static class PresentationFrameworkConfiguration
    {
        public static CoreConfiguration WithPresentationFramework(this CoreConfiguration configuration)
        {
            return configuration;
        }
    }

    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        public static string GetAttach(DependencyObject element)
        {
            return (string)element.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject element, string value)
        {
            element.SetValue(AttachProperty, value);
        }

        /// <summary>
        /// Each "[Event E] = [Action A]" of the text, separated by ';', calls A on the data context when E is raised.
        /// </summary>
        private static void OnAttachChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            var target = (FrameworkElement)element;
            foreach (Match message in Regex.Matches((string)e.NewValue ?? string.Empty, @"\[Event\s+(\w+)\]\s*=\s*\[Action\s+(\w+)\]"))
            {
                string action = message.Groups[2].Value;
                var eventInfo = target.GetType().GetEvent(message.Groups[1].Value);
                RoutedEventHandler handler = (sender, args) =>
                {
                    var context = target.DataContext;
                    context.GetType().GetMethod(action, Type.EmptyTypes).Invoke(context, null);
                };
                eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler.Target, handler.Method));
            }
        }
    }
}
