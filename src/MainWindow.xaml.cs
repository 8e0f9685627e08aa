/*
 * Main window of a configuration manager that registers the product and switches its panel entries
 * on or off for a flight simulator add-on. The constructor checks that the simulator folder holds
 * fsx.exe or Prepar3D.exe and handles the install and uninstall switches, which end the process
 * without showing a window. It then picks the starting tab from the registration state and starts
 * two background fetches whose completion handlers reveal the tabs and offer an update.
 * RefreshToggle reads the entry state into MinoTixEnabled, and the hover handlers use that flag to
 * pick button colors. The remaining handlers open web pages, show or hide overlay panels, and read
 * logs or write settings under the roaming AppData folder.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace GalbeRa
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Local version text, read and trimmed from VersionCheck\version.txt. It stays empty when
        /// that file is missing, and then any non-empty remote version differs from it in
        /// getCurrVersionDone, so the update prompt appears.
        /// </summary>
        string version = "";

        /// <summary>
        /// Cached result of the last MinoTix.VerifyEntriesMinoTix call, written only by
        /// RefreshToggle. The toggle hover handlers read it to choose the enabled or disabled
        /// color.
        /// </summary>
        bool MinoTixEnabled;

        /// <summary>
        /// The startup order matters: MinoTix.Init runs before any path check, and the switches are
        /// handled after InitializeComponent but before any UI state is set, so a switch run ends
        /// the process before the window appears.
        /// </summary>
        public MainWindow()
        {
            MinoTix.Init();

            // At least one simulator executable must exist. Otherwise the process is killed here,
            // before InitializeComponent, so no window is ever built.
            if (!File.Exists(Variables.FSXpath + "\\fsx.exe") && !File.Exists(Variables.FSXpath + "\\Prepar3D.exe"))
            {
                MessageBox.Show("FSX/FSX:SE/P3D path not located properly." + "\n\n" + "Please launch MinoTix Manager from Main_Simulator_Folder\\MinoTix2010\\Versions\\PMDG737NGXRB", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }

            InitializeComponent();

            // GetCommandLineArgs also returns the executable path as its first element; that
            // element matches neither switch and is skipped.
            String[] arguments = Environment.GetCommandLineArgs();
            foreach (String argument in arguments)
            {
                // The removal switch acts only when entries are currently present. When none are
                // found the loop continues and the window opens normally.
                if (argument == "-removeMinoTixEntries" && MinoTix.VerifyEntriesMinoTix())
                {
                    MinoTix.RemoveEntriesMinoTix();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }

                // The add switch needs the gauge file and no legacy install. It removes before
                // adding, the same order the toggle button uses, and then kills the process.
                if (argument == "-addMinoTixEntries" && File.Exists(Variables.FSXpath + "\\MinoTix2010\\Versions\\PMDG737NGXRB\\Gauges\\MinoTixNGXRB.gau") && !MinoTix.CheckLegacy())
                {
                    MinoTix.RemoveEntriesMinoTix();
                    MinoTix.AddEntriesMinoTix();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }

            // When both executables exist, the fsx.exe check below runs second and its label wins.
            // With fsx.exe, Prepar3D.exe and steam_api.dll all present, the label ends as "Steam
            // FSX".
            if (File.Exists(Variables.FSXpath + "\\Prepar3D.exe"))
            {
                simVersion.Content = "Prepar3D";
            }

            if (File.Exists(Variables.FSXpath + "\\fsx.exe"))
            {
                if (File.Exists(Variables.FSXpath + "\\steam_api.dll"))
                {
                    simVersion.Content = "Steam FSX";
                }
                else
                {
                    simVersion.Content = "Microsoft FSX";
                }
            }

            // Without the version file, the title keeps whatever the XAML sets and version stays
            // empty.
            if (File.Exists(Variables.StartupPath + "\\VersionCheck\\version.txt"))
            {
                version = File.ReadAllText(Variables.StartupPath + "\\VersionCheck\\version.txt").Trim();
                lblTitle.Content = "MinoTix - PMDG 737 NGX REBOOT " + version;
            }

            // This style collapses every tab item, so the user sees no tab headers and pages
            // change only through SelectedIndex in code. Page 0 holds the activation form, page 1
            // the thank-you message and page 2 the main controls.
            Style style = new Style();
            style.Setters.Add(new Setter(TabControl.VisibilityProperty, Visibility.Collapsed));
            tabsCont.ItemContainerStyle = style;

            // A registered install skips straight to the main page (2), and an unregistered one
            // starts on the activation form (0).
            if (MinoTix.GetRegistration())
            {
                tabsCont.SelectedIndex = 2;
            }
            else
            {
                tabsCont.SelectedIndex = 0;
            }

            // The tabs start hidden and transparent. Either getIPDone or the offline branch below
            // fades them in.
            tabsCont.Visibility = Visibility.Hidden;
            tabsCont.Opacity = 0;

            simVersion.Opacity = 0;

            lblIP.Content = "";

            // With a connection, both fetches run at the same time. The tabs stay hidden until the
            // IP fetch completes, and the update prompt can appear before or after they show.
            if (Online.CheckForInternetConnection())
            {
                BackgroundWorker bwGetIPAddress = new BackgroundWorker();
                bwGetIPAddress.WorkerSupportsCancellation = true;
                bwGetIPAddress.DoWork += new DoWorkEventHandler(getIPDoWork);
                bwGetIPAddress.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getIPDone);
                bwGetIPAddress.RunWorkerAsync();

                BackgroundWorker bwCheckNewVersion = new BackgroundWorker();
                bwCheckNewVersion.WorkerSupportsCancellation = true;
                bwCheckNewVersion.DoWork += new DoWorkEventHandler(getCurrVersionDoWork);
                bwCheckNewVersion.RunWorkerCompleted += new RunWorkerCompletedEventHandler(getCurrVersionDone);
                bwCheckNewVersion.RunWorkerAsync();
            }
            else
            {
                // Offline path: the tabs and sim label wait 1 second, then fade from 0 to 1 over 2
                // seconds. No IP or version lookup happens.
                DoubleAnimation animMainWindowShowup = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(2)));
                animMainWindowShowup.BeginTime = TimeSpan.FromSeconds(1);
                tabsCont.Visibility = Visibility.Visible;
                tabsCont.BeginAnimation(Canvas.OpacityProperty, animMainWindowShowup);
                simVersion.BeginAnimation(Canvas.OpacityProperty, animMainWindowShowup);
            }

            // The button template may not be applied yet at this point, so the label update inside
            // RefreshToggle can be skipped. btnToggleMinoTix_Loaded calls it again once the button
            // is loaded.
            RefreshToggle();
        }

        /// <summary>
        /// Runs on a worker thread and only stores the fetched text in Online.IP. getIPDone then
        /// uses that text on the UI thread.
        /// </summary>
        public void getIPDoWork(object sender, DoWorkEventArgs e)
        {
            Online.IP = Online.Get("http://vendor.example/cart/get_ip/get_ip.php");
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, here the UI thread, so the
        /// controls can be touched directly. It also reveals the tabs on the connected path, so the
        /// UI shows only after the IP request finishes.
        /// </summary>
        public void getIPDone(object sender, RunWorkerCompletedEventArgs e)
        {
            DoubleAnimation anim = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(2)));
            tabsCont.Visibility = Visibility.Visible;
            tabsCont.BeginAnimation(Canvas.OpacityProperty, anim);
            simVersion.BeginAnimation(Canvas.OpacityProperty, anim);
            lblIP.BeginAnimation(Canvas.OpacityProperty, anim);

            if (Online.IP != String.Empty)
            {
                lblIP.Content = "Your IP address has been logged: " + Online.IP;
            }
            else
            {
                lblIP.Content = "";
            }
            // A second animation on the same property replaces the fade-in. It waits 10 seconds
            // and then fades the IP label from 1 to 0 over 2 seconds.
            DoubleAnimation anim2 = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(2)));
            anim2.BeginTime = TimeSpan.FromSeconds(10);
            lblIP.BeginAnimation(Canvas.OpacityProperty, anim2);
        }

        /// <summary>
        /// Worker-thread half of the update check. It only stores the remote text for
        /// getCurrVersionDone.
        /// </summary>
        public void getCurrVersionDoWork(object sender, DoWorkEventArgs e)
        {
            Online.CurrentVersion = Online.Get("http://www.vendor.example/minotix_ver/pmdg737reboot_updatescheck.txt");
        }

        /// <summary>
        /// The versions are compared as exact strings, so any difference counts, newer or older.
        /// For example, local "1.2" and remote "1.3" trigger the prompt, identical text does
        /// nothing, and an empty remote reply is ignored.
        /// </summary>
        public void getCurrVersionDone(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Online.CurrentVersion != version && Online.CurrentVersion != "")
            {
                MessageBoxResult result = MessageBox.Show("An important software update is available for your version of MinoTix: PMDG 737 NGX Reboot.\n\nDo you want to visit the update page?", "Update available", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                if (result == MessageBoxResult.Yes)
                {
                    OpenURL("http://www.vendor.example/cart/pages/PMDG-737-NGX-Reboot.html");
                }
            }
        }

        /// <summary>
        /// Fades the focused box's background and text color over 0.2 seconds. textBox_LostFocus
        /// reverses this at once, without an animation.
        /// </summary>
        private void textBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            ColorAnimation anim = new ColorAnimation((Color)ColorConverter.ConvertFromString("#7FFFFFFF"), (Color)ColorConverter.ConvertFromString("#BF093B79"), new Duration(TimeSpan.FromSeconds(0.2)));
            ColorAnimation anim2 = new ColorAnimation((Color)ColorConverter.ConvertFromString("#FF000000"), (Color)ColorConverter.ConvertFromString("#FFFFFFFF"), new Duration(TimeSpan.FromSeconds(0.2)));
            Storyboard.SetTarget(anim, textBox);
            Storyboard.SetTarget(anim2, textBox);
            Storyboard.SetTargetProperty(anim, new PropertyPath("Background.Color"));
            Storyboard.SetTargetProperty(anim2, new PropertyPath("Foreground.Color"));

            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(anim);
            storyboard.Children.Add(anim2);

            storyboard.Begin();
        }

        /// <summary>
        /// Assigning new frozen brushes drops the brushes animated in textBox_GotFocus, so the
        /// colors snap back to the start values of that animation.
        /// </summary>
        private void textBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            BrushConverter converter = new BrushConverter();
            Brush brush = (Brush)converter.ConvertFrom("#7FFFFFFF");
            brush.Freeze();
            textBox.Background = brush;
            brush = (Brush)converter.ConvertFrom("#FF000000");
            brush.Freeze();
            textBox.Foreground = brush;
        }

        /// <summary>
        /// Length-only check, so a value of spaces counts as not empty.
        /// </summary>
        private bool isNotEmpty(string input)
        {
            if (input.Length == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Empty input returns false. char.IsDigit accepts any Unicode decimal digit, not only 0 to
        /// 9.
        /// </summary>
        private bool isOnlyDigits(string input)
        {
            if (input.Length == 0)
            {
                return false;
            }
            foreach (char c in input)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The checks run in order (name, then email, then order number), and only the first
        /// failing one shows a message. Only the last name is passed to MinoTix.Register, and a
        /// false result leaves the form as it is with no message.
        /// </summary>
        private void btnSubmitActivation_Click(object sender, RoutedEventArgs e)
        {
            if (isNotEmpty(txtFirstName.Text) && isNotEmpty(txtLastName.Text))
            {
                if (txtEmail.Text.IndexOf("@") >= 1 &&
                    txtEmail.Text.LastIndexOf(".") >= 3 &&
                    txtEmail.Text.LastIndexOf(".") > txtEmail.Text.IndexOf("@"))
                {
                    // The order number only has to be non-empty; it is not passed to Register.
                    if (txtOrderNum.Text.Length > 0)
                    {
                        if (MinoTix.Register(txtLastName.Text))
                        {
                            // Page 1 is the thank-you page. Its acknowledge button
                            // (btnAfterActivationRoger_Click) moves on to the main page.
                            lblThankYou.Content = "Thank you Captain " + txtLastName.Text + " for your purchase!";
                            tabsCont.SelectedIndex = 1;                                
                        }
                    }
                    else
                    {
                        MessageBox.Show("Invalid order number");
                    }
                }
                else
                {
                    MessageBox.Show("Invalid email address");
                }
            }
            else
            {
                MessageBox.Show("Invalid name");
            }
        }

        /// <summary>
        /// Leaves the thank-you page for the main page and refreshes the toggle label, which is now
        /// in the visible page.
        /// </summary>
        private void btnAfterActivationRoger_Click(object sender, RoutedEventArgs e)
        {
            tabsCont.SelectedIndex = 2;

            RefreshToggle();
        }

        private void btnBuyNow_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.vendor.example/");
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// This is the single place that sets MinoTixEnabled. The label lookup goes through the
        /// button template and returns null until the template has been applied. In that case only
        /// the flag is updated, which is why btnToggleMinoTix_Loaded calls this again.
        /// </summary>
        private void RefreshToggle()
        {
            if (MinoTix.VerifyEntriesMinoTix())
            {
                MinoTixEnabled = true;
                Label lblBtnContent = (Label)btnToggleMinoTix.Template.FindName("lblBtnContent", btnToggleMinoTix);
                if (lblBtnContent != null)
                {
                    lblBtnContent.Content = "MinoTix is enabled. Click to disable!";
                    lblBtnContent.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AA24DE2C"));
                }
            }
            else
            {
                MinoTixEnabled = false;
                Label lblBtnContent = (Label)btnToggleMinoTix.Template.FindName("lblBtnContent", btnToggleMinoTix);
                if (lblBtnContent != null)
                {
                    lblBtnContent.Content = "MinoTix is disabled. Click to enable!";
                    lblBtnContent.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#AADE2424"));
                }
            }
        }

        /// <summary>
        /// The gauge file and a non-legacy install are both required. After a remove or an add, the
        /// entries are verified again so that a write that silently failed shows a warning, and
        /// RefreshToggle then shows the real state rather than the intended one.
        /// </summary>
        private void btnToggleMinoTix_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(Variables.FSXpath + "\\MinoTix2010\\Versions\\PMDG737NGXRB\\Gauges\\MinoTixNGXRB.gau"))
            {
                if (!MinoTix.CheckLegacy())
                {
                    if (MinoTix.VerifyEntriesMinoTix())
                    {
                        MinoTix.RemoveEntriesMinoTix();
                        if (MinoTix.VerifyEntriesMinoTix())
                        {
                            MessageBox.Show("The MinoTix window and gauge entries were not removed from the NGX's panel.cfg file. This is most likely due to Windows write permission issues. Please disable User Account Control (UAC) fully and run this Config Manager as Admin. Please consult the MinoTix Support forum for additional assistance.", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    else
                    {
                        // Disabled state: entries are removed before adding, the same order as the
                        // -addMinoTixEntries switch.
                        MinoTix.RemoveEntriesMinoTix();
                        MinoTix.AddEntriesMinoTix();
                        if (!MinoTix.VerifyEntriesMinoTix())
                        {
                            MessageBox.Show("The required MinoTix window and gauge entries were not added to the NGX's panel.cfg file. This is most likely due to Windows write permission issues. Please disable User Account Control (UAC) fully and run this Config Manager as Admin. Please consult the MinoTix Support forum for additional assistance.", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    RefreshToggle();
                }
                else
                {
                    MessageBox.Show("The old, legacy version of MinoTix NGX was detected on your PMDG NGX's panel.cfg file. Please re-install the PMDG 737 NGX to restore your PMDG 737 NGX's panel.cfg file to its original condition." + "\n\n" + "After you have done that, you may enable MinoTix NGX Reboot.", "Warning!", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                MessageBox.Show("MinoTix does not appear to be installed for the PMDG 737 NGX. MinoTix may be purchased at: www.vendor.example. If you think MinoTix is installed and you're getting this message, please visit the MinoTix Support Forum for assistance. You likely have a common FSX Registry problem.", "Files not found", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// While hovering, the label shows the color of the state a click would switch to: the
        /// disabled color when enabled, the enabled color when disabled. The animation starts from
        /// the current brush color, so a hover interrupted midway continues smoothly.
        /// </summary>
        private void ToggleButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            Label lblBtnContent = (Label)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            ColorAnimation anim = null;
            if (MinoTixEnabled)
            {
                // This cast expects the SolidColorBrush that RefreshToggle assigns to the label
                // background.
                anim = new ColorAnimation(((SolidColorBrush)lblBtnContent.Background).Color, (Color)ColorConverter.ConvertFromString("#AADE2424"), new Duration(TimeSpan.FromSeconds(0.2)));
            }
            else
            {
                anim = new ColorAnimation(((SolidColorBrush)lblBtnContent.Background).Color, (Color)ColorConverter.ConvertFromString("#AA24DE2C"), new Duration(TimeSpan.FromSeconds(0.2)));
            }
            if (lblBtnContent != null && anim != null)
            {
                Storyboard.SetTarget(anim, lblBtnContent);
                Storyboard.SetTargetProperty(anim, new PropertyPath("Background.Color"));
                storyboard.Children.Add(anim);
            }
            storyboard.Begin();
        }

        /// <summary>
        /// Mirror of ToggleButton_MouseEnter: it animates back to the color of the current state
        /// that MinoTixEnabled reports.
        /// </summary>
        private void ToggleButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            Label lblBtnContent = (Label)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            ColorAnimation anim = null;
            if (MinoTixEnabled)
            {
                anim = new ColorAnimation(((SolidColorBrush)lblBtnContent.Background).Color, (Color)ColorConverter.ConvertFromString("#AA24DE2C"), new Duration(TimeSpan.FromSeconds(0.2)));
            }
            else
            {
                anim = new ColorAnimation(((SolidColorBrush)lblBtnContent.Background).Color, (Color)ColorConverter.ConvertFromString("#AADE2424"), new Duration(TimeSpan.FromSeconds(0.2)));
            }
            if (lblBtnContent != null && anim != null)
            {
                Storyboard.SetTarget(anim, lblBtnContent);
                Storyboard.SetTargetProperty(anim, new PropertyPath("Background.Color"));
                storyboard.Children.Add(anim);
            }
            storyboard.Begin();
        }

        /// <summary>
        /// Shared hover effect for ordinary buttons: over 0.2 seconds the template label's text and
        /// background move to the hover colors. Button_MouseLeave uses the same colors swapped. If
        /// the label is not found, an empty storyboard begins and nothing changes.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            DependencyObject lblBtnContent = (DependencyObject)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            ColorAnimation anim = new ColorAnimation((Color)ColorConverter.ConvertFromString("#FF093B79"), (Color)ColorConverter.ConvertFromString("#FFFFFFFF"), new Duration(TimeSpan.FromSeconds(0.2)));
            ColorAnimation anim2 = new ColorAnimation((Color)ColorConverter.ConvertFromString("#7FFFFFFF"), (Color)ColorConverter.ConvertFromString("#BF295C9D"), new Duration(TimeSpan.FromSeconds(0.2)));
            if (lblBtnContent != null)
            {
                Storyboard.SetTarget(anim, lblBtnContent);
                Storyboard.SetTargetProperty(anim, new PropertyPath("Foreground.Color"));
                storyboard.Children.Add(anim);
                Storyboard.SetTarget(anim2, lblBtnContent);
                Storyboard.SetTargetProperty(anim2, new PropertyPath("Background.Color"));
                storyboard.Children.Add(anim2);
            }
            storyboard.Begin();
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            DependencyObject lblBtnContent = (DependencyObject)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            ColorAnimation anim = new ColorAnimation((Color)ColorConverter.ConvertFromString("#FFFFFFFF"), (Color)ColorConverter.ConvertFromString("#FF093B79"), new Duration(TimeSpan.FromSeconds(0.2)));
            ColorAnimation anim2 = new ColorAnimation((Color)ColorConverter.ConvertFromString("#BF295C9D"), (Color)ColorConverter.ConvertFromString("#7FFFFFFF"), new Duration(TimeSpan.FromSeconds(0.2)));
            if (lblBtnContent != null)
            {
                Storyboard.SetTarget(anim, lblBtnContent);
                Storyboard.SetTargetProperty(anim, new PropertyPath("Foreground.Color"));
                storyboard.Children.Add(anim);
                Storyboard.SetTarget(anim2, lblBtnContent);
                Storyboard.SetTargetProperty(anim2, new PropertyPath("Background.Color"));
                storyboard.Children.Add(anim2);
            }
            storyboard.Begin();
        }

        /// <summary>
        /// Scales the template label to 110% over 0.1 seconds. The property path expects the
        /// label's RenderTransform to be a TransformGroup whose first child is a ScaleTransform.
        /// </summary>
        private void TopButton_MouseEnter(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            DependencyObject lblBtnContent = (DependencyObject)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            DoubleAnimation anim = new DoubleAnimation(1, 1.1, new Duration(TimeSpan.FromSeconds(0.1)));
            DoubleAnimation anim2 = new DoubleAnimation(1, 1.1, new Duration(TimeSpan.FromSeconds(0.1)));
            if (lblBtnContent != null)
            {
                Storyboard.SetTarget(anim, lblBtnContent);
                Storyboard.SetTarget(anim2, lblBtnContent);
                Storyboard.SetTargetProperty(anim, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                Storyboard.SetTargetProperty(anim2, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                storyboard.Children.Add(anim);
                storyboard.Children.Add(anim2);
            }
            storyboard.Begin();
        }

        /// <summary>
        /// Reverses TopButton_MouseEnter, from 1.1 back to 1 on both axes. It relies on the same
        /// transform layout.
        /// </summary>
        private void TopButton_MouseLeave(object sender, MouseEventArgs e)
        {
            Button button = (Button)sender;
            DependencyObject lblBtnContent = (DependencyObject)button.Template.FindName("lblBtnContent", button);
            Storyboard storyboard = new Storyboard();
            DoubleAnimation anim = new DoubleAnimation(1.1, 1, new Duration(TimeSpan.FromSeconds(0.1)));
            DoubleAnimation anim2 = new DoubleAnimation(1.1, 1, new Duration(TimeSpan.FromSeconds(0.1)));
            if (lblBtnContent != null)
            {
                Storyboard.SetTarget(anim, lblBtnContent);
                Storyboard.SetTarget(anim2, lblBtnContent);
                Storyboard.SetTargetProperty(anim, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                Storyboard.SetTargetProperty(anim2, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                storyboard.Children.Add(anim);
                storyboard.Children.Add(anim2);
            }
            storyboard.Begin();
        }

        /// <summary>
        /// Each log is read whole into its text box, and a missing file shows a placeholder line
        /// instead. Both boxes are filled before the log panel is shown.
        /// </summary>
        private void btnLogs_Click(object sender, RoutedEventArgs e)
        {
            string MinoTixCVRPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MinoTix2010\\Versions\\PMDG737NGXRB\\CVR\\MinoTixCVR.log";

            if (File.Exists(MinoTixCVRPath))
            {
                txtLog1.Text = File.ReadAllText(MinoTixCVRPath);
            }
            else
            {
                txtLog1.Text = "File MinoTixCVR.log not found";
            }

            string MinoTixSpeechEngineLogPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MinoTix2010\\Speech Engine Log\\MinoTixSpeechEngine.log";

            if (File.Exists(MinoTixSpeechEngineLogPath))
            {
                txtLog2.Text = File.ReadAllText(MinoTixSpeechEngineLogPath);
            }
            else
            {
                txtLog2.Text = "File MinoTixSpeechEngine.log not found";
            }

            logPanel.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hands the string to the shell through Process.Start so that the system's default handler
        /// opens the address. Every link button in this window goes through here.
        /// </summary>
        private void OpenURL(string target)
        {
            System.Diagnostics.Process.Start(target);
        }

        private void btnOPSManual_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.support.vendor.example/help/manuals/default.aspx#pageid=pmdg_737_ngx_reboot");
        }

        private void btnNewsletter_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.vendor.example/cart/pages/Newsletter.html");
        }

        private void btnSocial_Click(object sender, RoutedEventArgs e)
        {
            socialPanel.Visibility = System.Windows.Visibility.Visible;
        }

        private void btnUpdatePage_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.vendor.example/cart/pages/PMDG-737-NGX-Reboot.html");
        }

        private void btnSupportForum_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://forum.avsim.net/forum/212-minotix-support-forum/");
        }

        /// <summary>
        /// Unlike the other link buttons, this one loads the page into the embedded webFrame inside
        /// webPanel instead of an external browser.
        /// </summary>
        private void btnMap_Click(object sender, RoutedEventArgs e)
        {
            webFrame.Source = new Uri("http://tracker.vendor.example:8080/SimpleTracker/map.do", UriKind.Absolute);
            webPanel.Visibility = Visibility.Visible;
        }

        private void btnTwitter_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://twitter.com/ExampleVendor");
        }

        private void btnFacebook_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("https://www.facebook.com/pages/ExampleVendor/000000000000000");
        }

        private void btnWeb_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.vendor.example/");
        }

        private void btnCloseWeb_Click(object sender, RoutedEventArgs e)
        {
            webPanel.Visibility = Visibility.Hidden;
        }

        private void btnCloseLog_Click(object sender, RoutedEventArgs e)
        {
            logPanel.Visibility = Visibility.Hidden;
        }

        private void btnCloseSocial_Click(object sender, RoutedEventArgs e)
        {
            socialPanel.Visibility = System.Windows.Visibility.Hidden;
        }

        private void btnCloseAbout_Click(object sender, RoutedEventArgs e)
        {
            aboutPanel.Visibility = System.Windows.Visibility.Hidden;
        }

        private void btnReportPiracy_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://www.vendor.example/cart/pages/Report-Piracy.html");
        }

        /// <summary>
        /// Runs once the button is loaded, when its template can be searched, so the enabled or
        /// disabled label text and color get applied.
        /// </summary>
        private void btnToggleMinoTix_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshToggle();
        }

        private void btnAbout_Click(object sender, RoutedEventArgs e)
        {
            aboutPanel.Visibility = System.Windows.Visibility.Visible;
        }

        private void btnSocialStep1_Click(object sender, RoutedEventArgs e)
        {
            OpenURL("http://social.vendor.example/");
        }

        /// <summary>
        /// Writes the two IDs as Reserved1 and Reserved2 in the MinoTixData section. The write
        /// happens only when the ini file already exists, so the file is never created here.
        /// </summary>
        private void btnSaveSocial_Click(object sender, RoutedEventArgs e)
        {
            string minotixIniPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\MinoTix2010\\General\\MinoTixGeneral.ini";

            if (File.Exists(minotixIniPath))
            {
                Ini.IniFile minotixSocialSettings = new Ini.IniFile(minotixIniPath);
                minotixSocialSettings.IniWriteValue("MinoTixData", "Reserved1", txtFacebookID.Text);
                minotixSocialSettings.IniWriteValue("MinoTixData", "Reserved2", txtTwitterID.Text);

                // The confirmation shows at full opacity, holds for 2 seconds, then fades over 2
                // seconds. A repeated click restarts the sequence from 1.
                DoubleAnimation anim = new DoubleAnimation(1, 0, new Duration(TimeSpan.FromSeconds(2)));
                anim.BeginTime = TimeSpan.FromSeconds(2);

                lblSocialSettingsSaved.Visibility = System.Windows.Visibility.Visible;
                lblSocialSettingsSaved.Opacity = 1;
                lblSocialSettingsSaved.BeginAnimation(Canvas.OpacityProperty, anim);
            }
            else
            {
                MessageBox.Show("Could not find MinoTix configuration file.");
            }
        }
    }
}
