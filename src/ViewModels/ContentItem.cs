/*
 * Holds a navigation entry's name, label and icon path together with a view type, and creates that
 * view lazily on the first read of Content. The created view is cached, and it gets the supplied
 * data context if it is a FrameworkElement.
 */
using System.Windows;

namespace PCOptimizer.ViewModels
{
    public class ContentItem
    {
        private readonly Type _contentType;
        private readonly object _dataContext;
        private object _content;

        public ContentItem(string name, string text, string iconPath, Type contentType, object dataContext = null)
        {
            Name = name;
            Text = text;
            IconPath = iconPath;
            _contentType = contentType;
            _dataContext = dataContext;
        }

        public string Name { get; }
        public string IconPath { get; }
        public string Text { get; }

        /// <summary>
        /// The first read builds the view and stores it, and every later read returns that same
        /// instance.
        /// </summary>
        public object Content => _content ?? (_content = CreateContent());

        private object CreateContent()
        {
            // The view type needs a public parameterless constructor, or Activator.CreateInstance
            // throws.
            var content = Activator.CreateInstance(_contentType);
            // 如果有自定义的 DataContext，就设置（以 DataContext 为优先）
            if (_dataContext != null)
            {
                // content 应为 FrameworkElement
                if (content is FrameworkElement element)
                {
                    element.DataContext = _dataContext;
                }
            }
            return content;

        }
    }
}
