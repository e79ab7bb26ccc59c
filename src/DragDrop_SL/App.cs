/*
 * Starts the Silverlight app with an empty Grid as its root visual, then opens one ChildWindow1 at
 * startup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DragDrop_SL {
    public class App : Application {

        public App() {
            this.Startup += this.Application_Startup;
        }

        private void Application_Startup(object sender, StartupEventArgs e) {
            this.RootVisual = new Grid();
            new ChildWindow1().Show();
        }
    }
}
