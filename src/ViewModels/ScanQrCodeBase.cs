/*
 * An abstract base for view models that show a QR code with a prompt and an optional icon.
 * Instances are meant to come from CreateAsync, which constructs the subclass and awaits its
 * Initialize before handing it out. Subclasses must supply Initialize and GetQrCode, and may
 * override Polling, which does nothing by default.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PCOptimizer.ViewModels
{
    public abstract partial class ScanQrCodeBase : ObservableObject
    {
        [ObservableProperty]
        private string _prompt = string.Empty;

        [ObservableProperty]
        private bool _showIcon;

        private BitmapImage _qrCodeImage { get; set; }
        public BitmapImage QrCodeImage
        {
            get { return _qrCodeImage; }
            // Raises the change notification on every assignment, even when the new value is the
            // same.
            set
            { 
                _qrCodeImage = value;
                OnPropertyChanged(nameof(QrCodeImage));
            }
        }

        private Window _ownerWindow { get; set; }

        /// <summary>
        /// The new() constraint lets the factory build any subclass, and the caller receives the
        /// instance only after Initialize has completed.
        /// </summary>
        public static async Task<T> CreateAsync<T>(object? parameter = null) where T : ScanQrCodeBase, new()
        {
            var instance = new T();
            await instance.Initialize(parameter);
            return instance;
        }

        public abstract Task Initialize(object? parameter = null);

        public abstract Task<BitmapImage?> GetQrCode();
        public virtual async Task Polling()
        {
            return;
        }

    }
}
