using System;
using System.Windows.Forms;

namespace ZalreTia
{
    static class Program
    {
        private static System.Threading.Mutex _mutex = null;

        // 앱 진입점
        [STAThread]
        static void Main()
        {
            bool isCreate;
            // The Global\ prefix makes the name machine-wide, so a second copy started in another
            // user session also finds this mutex.
            const string appName = "Global\\ZalreTia_Unique_System_Key_93AF0399";
            _mutex = new System.Threading.Mutex(true, appName, out isCreate);
            // Another instance already owns the name, so this one quits without showing a window.
            if (!isCreate)
            {
                _mutex.Dispose();
                return;
            }

            try
            {
                Application.EnableVisualStyles(); // 윈도우10 스타일 사용함
                Application.SetCompatibleTextRenderingDefault(false); // true로 설정시 문자열 렌더링이 깨짐
                Application.Run(new TimerForm()); // TimerForm 시작함

            }
            catch (Exception ex)
            {
                // A start or run that fails says why before the program ends.
                MessageBox.Show(ex.Message, "ZalreTia");
                return;
            }
            finally
            {
                if (_mutex != null)
                {
                    // Only the owning thread may release; Main took ownership when it created the
                    // mutex.
                    _mutex.ReleaseMutex();
                    _mutex.Dispose();
                    _mutex = null;
                }
            }
        }
    }
}
