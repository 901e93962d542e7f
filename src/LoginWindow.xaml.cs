/*
 * Drives a QR-code login dialog backed by a LoginViewModel that is given the window itself. The
 * close button ends the dialog with a false result. The refresh area generates a new code and
 * restarts polling for user info.
 */
using PCOptimizer.Services;
using PCOptimizer.Utils;
using PCOptimizer.ViewModels;
using System.Windows;
using System.Windows.Input;

namespace PCOptimizer;

/// <summary>
/// LoginWindow.xaml 的交互逻辑
/// </summary>
public partial class LoginWindow : Window
{
    private LoginViewModel viewModel;
    public LoginWindow()
    {
        InitializeComponent();
        viewModel = new LoginViewModel(this);
        DataContext = viewModel;
    }
    private void Close_Click(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult on a window shown with ShowDialog closes it and makes that call
        // return false.
        this.DialogResult = false;
        this.Close();
    }

    private void Refresh_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        viewModel.GenerateLoginQrCode();
        viewModel.StartUserInfoPolling();
    }
}
