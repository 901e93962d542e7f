/*
 * Dashboard view that copies ViewModelBase's static parent progress and file size into controls by
 * hand: the width of a rectangle inside ScanButton's template and the text of FileSizeRun.
 */
using PCOptimizer.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace PCOptimizer.Views
{
    /// <summary>
    /// Dashboard.xaml 的交互逻辑
    /// </summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
    

            InitializeComponent();
            // Responds to the static change event for the two parent properties and ignores every
            // other property name.
            ViewModelBase.StaticPropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ViewModelBase.ParentProgressWidth))
                {
                    var rectangle = GetTemplateChildRectangle();
                    if (rectangle != null)
                    {
                        rectangle.Width = ViewModelBase.ParentProgressWidth;
                    }
                }
                else if (e.PropertyName == nameof(ViewModelBase.ParentFileSize))
                {
                    var run = FileSizeRun;
                    if (run != null)
                    {
                        run.Text = ViewModelBase.ParentFileSize.ToString();
                    }
                }
            };

            // The template rectangle may not exist yet when the constructor runs, so the width is
            // applied again once the control has loaded.
            this.Loaded += (s, e) =>
            {
                var rectangle = GetTemplateChildRectangle();
                if (rectangle != null)
                {
                    rectangle.Width = ViewModelBase.ParentProgressWidth;
                }
            };
        }
        private Rectangle GetTemplateChildRectangle()
        {
            var button = ScanButton;
            if (button != null && button.Template != null)
            {
                // Looks up the rectangle by name inside the button's applied template and returns
                // null if it is not found.
                return button.Template.FindName("ProgressRectangle", button) as Rectangle;
            }
            return null;
        }
    }

}
