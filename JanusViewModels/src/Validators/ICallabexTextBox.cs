/*
 * Text box as the validators see it: the latest text, key, focus and property-change events, and a
 * glyph with a tooltip that can be shown or hidden.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace JanusViewModels.Validators
{
    public interface ICallabexTextBox
    {
        ImageSource Glyph { get; set; }
        string GlyphToolTip { get; set; }
        event KeyEventHandler KeyDown;
        event RoutedEventHandler LostFocus;
        event PropertyChangedEventHandler PropertyChanged;
        bool ShowGlyph { get; set; }
        string LatestText { get; set; }
    }
}
