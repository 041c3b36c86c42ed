/*
 * Wraps a text box and a text block on a canvas and shows an optional glyph image to the right of
 * the text box, with the inner controls bound to this control through its DataContext. The control
 * raises PropertyChanged for its glyph settings and for "Text". A 500 ms timer raises "Text" once
 * both inner controls hold text, then stops. ArrangeOverride narrows both inner controls to leave
 * room for the glyph and positions it. KeyDown and LostFocus are exposed to validators through the
 * ICallabexTextBox interface.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace JanusViews.UserControls
{
    public partial class CallabexTextBox : INotifyPropertyChanged, JanusViewModels.Validators.ICallabexTextBox
    {
        #region Dependency properties

        private static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn",
            typeof(string), typeof(CallabexTextBox), null);

        private static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
            typeof(CallabexTextBox), null);

        private static readonly DependencyProperty UpdateOnKeypressProperty =
            DependencyProperty.Register("UpdateOnKeypress", typeof(bool), typeof(CallabexTextBox), null);

        #endregion

        private ImageSource glyph;
        private string glyphToolTip;
        private bool showGlyph;
        private readonly DispatcherTimer timer;
        private double textBoxBaseTop = double.NaN;

        public CallabexTextBox()
        {
            InitializeComponent();
            UpdateOnKeypress = false;

            ((FrameworkElement) Content).DataContext = this;

            // Ticks every 500 ms until TimerTick sees text in both inner controls; it is stopped
            // after that and never restarted.
            timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, 500)};
            timer.Tick += TimerTick;
            timer.Start();
        }

        public string AcceptsReturn
        {
            get { return (string) GetValue(AcceptsReturnProperty); }
            set { SetValue(AcceptsReturnProperty, value); }
        }

        public ImageSource Glyph
        {
            get { return glyph; }
            set
            {
                // Setters raise PropertyChanged only on a real change; for Glyph this compares
                // ImageSource references.
                if (value != glyph)
                {
                    glyph = value;
                    OnPropertyChanged("Glyph");
                }
            }
        }

        public string GlyphToolTip
        {
            get { return glyphToolTip; }
            set
            {
                if (value != glyphToolTip)
                {
                    glyphToolTip = value;
                    OnPropertyChanged("GlyphToolTip");
                }
            }
        }

        /// <summary>
        /// Reads and writes the inner text box directly, so it reflects typed text even when the
        /// Text dependency property has not been updated.
        /// </summary>
        public string LatestText { get { return TextBoxControl.Text; } set { TextBoxControl.Text = value; } }

        public bool ShowGlyph
        {
            get { return showGlyph; }
            set
            {
                if (value != showGlyph)
                {
                    showGlyph = value;
                    OnPropertyChanged("ShowGlyph");

                    UpdateLayout();
                }
            }
        }

        public string Text
        {
            get { return (string) GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool UpdateOnKeypress
        {
            get { return (bool) GetValue(UpdateOnKeypressProperty); }
            set { SetValue(UpdateOnKeypressProperty, value); }
        }

        #region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Reserves 20 px for the glyph only while it is shown; for example, a 200 px final
            // width leaves 180 px for both inner controls.
            int glyphWidth = showGlyph ? 20 : 0;

            TextBlockControl.Width = (finalSize.Width - glyphWidth);
            TextBoxControl.Width = (finalSize.Width - glyphWidth);
            // The base top is captured on the first arrange only, because the next line writes
            // back into the same Canvas.Top; without the cache each arrange would move the box up
            // another 2 px.
            if (double.IsNaN(textBoxBaseTop))
            {
                textBoxBaseTop = TextBoxTop();
            }
            TextBoxControl.SetValue(Canvas.TopProperty, textBoxBaseTop - 2);

            // The glyph sits 2 px right of the text box, e.g. left 0 and width 180 put it at 182;
            // its top reads the already shifted value, so it lands 4 px below the base top.
            GlyphImage.SetValue(Canvas.LeftProperty, TextBoxLeft() + TextBoxControl.Width + 2);
            GlyphImage.SetValue(Canvas.TopProperty, TextBoxTop() + 6);

            return base.ArrangeOverride(finalSize);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // A null check covers the case where nothing has subscribed yet.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private void TextBoxTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // When set, each edit pushes the inner text box's binding to its source at once; this
            // requires that Text binding to exist.
            if (UpdateOnKeypress)
            {
                ((TextBox) sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }

            OnPropertyChanged("Text");
        }

        private double TextBoxLeft(){
            return (double)TextBoxControl.GetValue(Canvas.LeftProperty);
        }

        private double TextBoxTop()
        {
            return (double)TextBoxControl.GetValue(Canvas.TopProperty);
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // Waits until both the text box and the text block have text before notifying bindings
            // that Text changed.
            if (!string.IsNullOrEmpty(TextBoxControl.Text) && !string.IsNullOrEmpty(TextBlockControl.Text))
            {
                timer.Stop();
                OnPropertyChanged("Text");
            }
        }

        #region JanusViewModels.Validators.ICallabexTextBox Members

        event KeyEventHandler JanusViewModels.Validators.ICallabexTextBox.KeyDown
        {
            // Both interface events forward to this control's own routed events.
            add { KeyDown += value; }
            remove { KeyDown -= value; }
        }

        event RoutedEventHandler JanusViewModels.Validators.ICallabexTextBox.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }

        #endregion
    }
}
