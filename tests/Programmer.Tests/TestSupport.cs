/*
 * Prepares the program's surroundings for each test, runs test bodies on an STA thread, and reads
 * or drives MainForm's private members through reflection. Env.Reset starts the Python services
 * script once, on two loopback ports picked at load time. It copies the data files beside the
 * executable, writes url.json to point at those ports, deletes the stored settings and user, and
 * clears MainForm's static tokens. Tests run one at a time because they share these files and
 * statics. Ui.Run runs the body, and Its reaches fields, methods and On* event raisers that the
 * form does not expose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using 防盗编程器;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Programmer.Tests
{
    /// <summary>
    /// The program's surroundings for a test: the stand-in services on free loopback ports, url.json,
    /// menu.csv and the device stand-in's files beside the executable (Application.StartupPath), and
    /// MainForm's shared state reset.
    /// </summary>
    internal static class Env
    {
        /// <summary>
        /// Static fields start in the order written, so the repository is found and both ports are
        /// chosen once for the whole test run.
        /// </summary>
        public static readonly string Repo = FindRepo();
        public static readonly string StartupPath = Application.StartupPath;
        public static readonly string WorkDir = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly int DosPort = FreePort();
        public static readonly int OidcPort = FreePort();
        private static Process services;

        public static string SettingIni { get { return Path.Combine(StartupPath, "setting.ini"); } }
        public static string FcDat { get { return Path.Combine(StartupPath, "key", "fc.dat"); } }
        public static string UserTxt { get { return Path.Combine(StartupPath, "user.txt"); } }

        /// <summary>Fresh state: no setting.ini, fc.dat or stored user; MainForm's tokens empty.</summary>
        public static void Reset()
        {
            // The script process is kept in a static field, so only the first Reset starts it and
            // later calls return at once.
            StartServices();
            // Undoes any test that moved the working folder, such as the one that starts from
            // another folder.
            Directory.SetCurrentDirectory(WorkDir);
            foreach (string data in new[] { "menu.csv", "bosch.txt", "taskid.xml", "0_cn.GGP", "1_en.GGP", "14_ar.GGP" })
            {
                // Overwrites the copies beside the executable, so each test sees the data files as
                // shipped with the tests.
                File.Copy(Path.Combine(WorkDir, data), Path.Combine(StartupPath, data), true);
            }
            WriteUrls("http://127.0.0.1:" + DosPort, "http://127.0.0.1:" + OidcPort);
            foreach (string path in new[] { SettingIni, FcDat, UserTxt })
            {
                File.Delete(path);
            }
            MainForm.curAccessToken = "";
            MainForm.curRefreshToken = "";
            MainForm.curIdToken = "";
            MainForm.accessIdAndSignKeyInfo = new 联网.AccessIdAndSignKeyInfo();
            ImmoProgClass.DosRequestBackText = null;
        }

        public static void WriteUrls(string dos, string oidc)
        {
            // The addresses are put into the JSON text as they are, with no escaping.
            File.WriteAllText(Path.Combine(StartupPath, "url.json"), "{\"dos\":\"" + dos + "\",\"oidc\":\"" + oidc + "\"}");
        }

        private static void StartServices()
        {
            if (services != null)
            {
                return;
            }
            var info = new ProcessStartInfo("python3", string.Format("\"{0}\" --dos {1} --oidc {2} --exit-with-stdin --accounts \"{3}\"",
                Path.Combine(Repo, "stubs", "services.py"), DosPort, OidcPort, Path.Combine(Repo, "tests", "Programmer.Tests", "accounts.json")));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardInput = true;
            info.RedirectStandardError = true;
            services = Process.Start(info);
            // Blocks until the script writes its first line of output, so tests do not begin
            // before it does.
            services.StandardOutput.ReadLine();
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port; reading it and then stopping the listener
            // frees the port for the script.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRepo()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "services.py")))
            {
                // The trailing slash is trimmed so that GetDirectoryName moves up one folder
                // instead of only removing the slash.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }
    }

    /// <summary>
    /// Runs a test body on its own STA thread, as WinForms needs, with modal dialogs answered by a
    /// timer on that thread.
    /// </summary>
    internal static class Ui
    {
        public static void Run(Action body)
        {
            // Set on the worker thread and read only after Join, so any exception in the body
            // reaches the test thread.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!thread.Join(TimeSpan.FromSeconds(60)))
            {
                thread.Abort();
                throw new TimeoutException("test body hung (a dialog left open?)");
            }
            if (failure != null)
            {
                // The original exception is kept as the inner exception, so its stack trace is not
                // lost.
                throw new Exception(failure.Message, failure);
            }
        }

        /// <summary>
        /// While the returned timer lives, every open form other than MainForm is handed to answer once.
        /// </summary>
        public static System.Windows.Forms.Timer AnswerDialogs(Action<Form> answer)
        {
            var seen = new System.Collections.Generic.HashSet<Form>();
            // A WinForms timer ticks on the thread that runs the message loop, including the loop
            // a modal dialog runs, so it can reach dialogs that would otherwise block the body.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Copied to a list first, because the answer may close a form and so change
                // OpenForms while it is being walked.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // A form enters the seen set only once, so each dialog gets the answer a
                    // single time even if it stays open across ticks.
                    if (!(form is MainForm) && form.Visible && seen.Add(form))
                    {
                        answer(form);
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Shows MainForm as Main creates it, with a stored device user that signs in silently.</summary>
        public static void WithMainForm(Action<MainForm> body)
        {
            File.WriteAllLines(Env.UserTxt, new[] { "AGT1001", "secret1" });
            Run(() =>
            {
                MainForm form = ShowMainForm();
                try
                {
                    body(form);
                }
                finally
                {
                    form.Dispose();
                }
            });
        }

        public static MainForm ShowMainForm()
        {
            var form = new MainForm();
            form.Show();
            // Lets the messages queued while showing the form run before the test inspects it.
            Application.DoEvents();
            return form;
        }
    }

    /// <summary>Reads the form's private state and raises its controls' events.</summary>
    internal static class Its
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            FieldInfo field = null;
            // GetField does not return private fields declared on base classes, so each base type
            // is searched in turn.
            for (Type t = type; field == null && t != null; t = t.BaseType)
            {
                field = t.GetField(name, Any);
            }
            // A Type as the target means a static member, which is read with a null instance.
            return (T)field.GetValue(target is Type ? null : target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(name, Any).Invoke(target is Type ? null : target, args);
        }

        /// <summary>Raises a control event through its On* method, so the designer's wiring is used.</summary>
        public static void Raise(Control control, string onMethod, EventArgs args)
        {
            // Looked up on Control so its protected On* method is found; calling it on a derived
            // form still reaches any override.
            typeof(Control).GetMethod(onMethod, Any).Invoke(control, new object[] { args });
        }

        public static void Click(Control control)
        {
            Raise(control, "OnClick", EventArgs.Empty);
        }
    }
}
