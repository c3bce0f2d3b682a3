using IXVEVO.ExternalDisplayControl.Enumerations;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IXVEVO.ExternalDisplayControl.Model.EnhanceLight
{
    /// <summary>
    /// The enhance-light window: a see-through, topmost window over the whole screen that shows
    /// the light shape. LeftRight and TopBottom are two bars, size percent of the screen's width
    /// or height each; Border is a frame and Ring an ellipse, size pixels thick. It takes its first
    /// settings from the handler's OverlayLightSettingAction, raised before it is shown.
    /// </summary>
    public class OverLayLighting : Window
    {
        private readonly Canvas _canvas = new Canvas { IsHitTestVisible = false };
        private readonly EnhanceLightHandler _handler;
        private LightType _lightType;
        private System.Windows.Media.Color _color;
        private int _size;

        public OverLayLighting(Screen screen, DisplayControls displayControls)
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Topmost = true;
            Left = screen.Bounds.Left;
            Top = screen.Bounds.Top;
            Width = screen.Bounds.Width;
            Height = screen.Bounds.Height;
            Content = _canvas;
            _handler = displayControls?.EnhanceLightHandler as EnhanceLightHandler;
            if (_handler != null)
            {
                _handler.OverlayLightSettingAction += ChangeEnhanceLightSettings;
                Closed += (sender, e) => _handler.OverlayLightSettingAction -= ChangeEnhanceLightSettings;
            }
        }

        public void ChangeEnhanceLightSettings(LightType lightType, System.Windows.Media.Color color, int size)
        {
            _lightType = lightType;
            _color = color;
            _size = size;
            Draw();
        }

        public void UpdateShapeColor(LightType lightType, System.Windows.Media.Color color)
        {
            ChangeEnhanceLightSettings(lightType, color, _size);
        }

        public void UpdateShapeSize(LightType lightType, int size)
        {
            ChangeEnhanceLightSettings(lightType, _color, size);
        }

        private void Draw()
        {
            _canvas.Children.Clear();
            Brush brush = new SolidColorBrush(_color);
            switch (_lightType)
            {
                case LightType.LeftRight:
                    double barWidth = Width * _size / 100;
                    AddShape(new Rectangle { Fill = brush, Width = barWidth, Height = Height }, 0, 0);
                    AddShape(new Rectangle { Fill = brush, Width = barWidth, Height = Height }, Width - barWidth, 0);
                    break;
                case LightType.TopBottom:
                    double barHeight = Height * _size / 100;
                    AddShape(new Rectangle { Fill = brush, Width = Width, Height = barHeight }, 0, 0);
                    AddShape(new Rectangle { Fill = brush, Width = Width, Height = barHeight }, 0, Height - barHeight);
                    break;
                case LightType.Border:
                    AddShape(new Rectangle { Stroke = brush, StrokeThickness = _size, Width = Width, Height = Height }, 0, 0);
                    break;
                case LightType.Ring:
                    AddShape(new Ellipse { Stroke = brush, StrokeThickness = _size, Width = Width, Height = Height }, 0, 0);
                    break;
            }
        }

        private void AddShape(Shape shape, double left, double top)
        {
            Canvas.SetLeft(shape, left);
            Canvas.SetTop(shape, top);
            _canvas.Children.Add(shape);
        }
    }
}
