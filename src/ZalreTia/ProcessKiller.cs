using System;

namespace ZalreTia
{
    /// <summary>
    /// Kills the programs the user has open (see ProcessCloser.FindUserWindowProcesses).
    /// </summary>
    public class ProcessKiller
    {
        public void KillAllCurrentUserProcesses()
        {
            foreach (var process in ProcessCloser.FindUserWindowProcesses())
            {
                try
                {
                    process.Kill();
                }
                catch (Exception)
                {
                    // refused, or exited meanwhile
                }
            }
        }
    }
}
