namespace Landeno.WindowsProcessing;

// https://stackoverflow.com/questions/262280/how-can-i-know-if-a-process-is-running
// https://stackoverflow.com/questions/2590902/verify-if-two-processes-are-the-same-net
public static class Processing
{
    /// <summary>
    /// Kills process with the specified ID.
    /// </summary>
    /// <param name="processId">ID of the process to kill.</param>
    public static void KillProcess(int processId)
    {
        // Any failure is ignored, including an ID with no running process or a process that has
        // already exited, so the call returns without signalling whether anything was killed.
        try
        {
            System.Diagnostics.Process.GetProcessById(processId)
                .Kill();
        }
        catch { }
    }

    /// <summary>
    /// Kills process with the specified file name.
    /// </summary>
    /// <param name="processFileName">File name of the process to kill.</param>
    /// <exception cref="System.ArgumentNullException"></exception>
    public static void KillProcess(string processFileName)
    {
        // A blank or whitespace-only name throws ArgumentNullException.
        if (string.IsNullOrEmpty(processFileName.Trim()))
        {
            throw new System.ArgumentNullException();
        }

        // GetProcessesByName matches on the name without directory or extension, so
        // "C:\Tools\app.exe" is searched as "app".
        foreach (
            System.Diagnostics.Process runningProcess in System
                .Diagnostics.Process
                .GetProcessesByName(
                    System.IO.Path.GetFileNameWithoutExtension(processFileName)
                )
        )
        {
            // Unlike the ID overload, a failure here is not caught, and it ends the loop before
            // the remaining matches are killed.
            runningProcess.Kill();
        }
    }

    /// <summary>
    /// Checks for processes running under the same executable.
    /// </summary>
    /// <returns>True if another process is found running under the same executable.</returns>
    public static bool IsProcessRunning()
    {
        System.Diagnostics.Process currentProc = System
            .Diagnostics.Process.GetCurrentProcess();
        System.Diagnostics.Process[] procs = System
            .Diagnostics.Process
            .GetProcessesByName(
                System.Diagnostics.Process.GetCurrentProcess().ProcessName
            );

        // Candidates share the current process name. The current instance is skipped by Id, so
        // only a second copy with the same executable file name counts.
        for (int i = 0; i < procs.Length; i++)
        {
            // Detect another process here
            try
            {
                if (
                    procs[i].Id != currentProc.Id
                    && System.IO.Path.GetFileName(procs[i].MainModule.FileName)
                        == System.IO.Path.GetFileName(
                            System.Diagnostics.Process.GetCurrentProcess()
                                                      .MainModule
                                                      .FileName
                        )
                )
                {
                    return true;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Module of this candidate cannot be read; skip it.
            }
        }

        return false;
    }

    /// <summary>
    /// Checks for processes running under the same executable.
    /// </summary>
    /// <param name="exitImmediately">Tells the system to shutdown if another process is found.</param>
    /// <returns>True if another process is found running under the same executable.</returns>
    public static bool IsProcessRunning(bool exitImmediately)
    {
        if (IsProcessRunning())
        {
            if (exitImmediately)
            {
                // After exit is requested, true is returned; when no message loop is running the
                // process is ended directly.
                System.Windows.Forms.Application.Exit();
                if (!System.Windows.Forms.Application.MessageLoop)
                {
                    System.Environment.Exit(0);
                }

                return true;
            }
            else
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks for a specific process by ID.
    /// </summary>
    /// <param name="processId">ID of the process to search for.</param>
    /// <returns>True if the process with the specified exists.</returns>
    public static bool IsProcessRunning(int processId)
    {
        try
        {
            // GetProcessById throws ArgumentException when no process has this ID, which is what
            // gives false below.
            System.Diagnostics.Process.GetProcessById(processId);
            return true; // if it didn't bail, it exists
        }
        catch (System.ArgumentException)
        {
            return false; // couldn't find it, doesn't exist
        }
    }

    /// <summary>
    /// Checks for a specific process by name.
    /// </summary>
    /// <param name="processFileName">File name of the process to search for.</param>
    /// <returns>True if a process with the specified name is found.</returns>
    private static bool IsProcessRunning(string processFileName)
    {
        // As with KillProcess, the directory and extension are dropped before matching, so any
        // running process with that base name counts.
        return System
            .Diagnostics.Process
            .GetProcessesByName(
                System.IO.Path.GetFileNameWithoutExtension(processFileName)
            )
            .Length != 0;
    }

    /// <summary>
    /// Checks for a specific process by name and optionally kills it if it exists.
    /// </summary>
    /// <param name="processFileName">File name of the process to search for.</param>
    /// <param name="exitImmediately">Kill the specified process if it is found.</param>
    /// <returns>True if the specified process is found and was not killed.</returns>
    private static bool IsProcessRunning(
        string processFileName,
        bool exitImmediately
    )
    {
        if (!IsProcessRunning(processFileName))
        {
            return false;
        }

        if (!exitImmediately)
        {
            return true;
        }

        // If we get here, we need to kill the process.
        KillProcess(processFileName);
        // False here means the process was found and a kill was issued, as distinct from never
        // being found.
        return false;
    }

    /// <summary>
    /// Starts a process.
    /// </summary>
    /// <param name="programName">Name of the process to start (typically a filename).</param>
    public static System.Diagnostics.Process StartProcess(string programName)
    {
        // The default is a minimized window, no arguments, and start errors suppressed, so a
        // failed start returns null instead of throwing.
        return StartProcess(
            programName,
            System.Diagnostics.ProcessWindowStyle.Minimized,
            "",
            false
        );
    }

    /// <summary>
    /// Starts a process with optional error handling.
    /// </summary>
    /// <param name="programName">Name of the process to start (typically a filename).</param>
    /// <param name="errorHandling">Whether or not the method should perform error handling via try-catch.</param>
    public static System.Diagnostics.Process StartProcess(
        string programName,
        bool errorHandling
    )
    {
        return StartProcess(
            programName,
            System.Diagnostics.ProcessWindowStyle.Minimized,
            "",
            errorHandling
        );
    }

    /// <summary>
    /// Starts a process in a specific window style.
    /// </summary>
    /// <param name="programName">Name of the process to start (typically a filename).</param>
    /// <param name="processWindowStyle">Window style to render the process with.</param>
    public static System.Diagnostics.Process StartProcess(
        string programName,
        System.Diagnostics.ProcessWindowStyle processWindowStyle
    )
    {
        return StartProcess(
            programName,
            processWindowStyle,
            "",
            false
        );
    }

    /// <summary>
    /// Starts a process in a specific window style with optional error handling.
    /// </summary>
    /// <param name="programName">Name of the process to start (typically a filename).</param>
    /// <param name="processWindowStyle">Window style to render the process with.</param>
    /// <param name="errorHandling">Whether or not the method should perform error handling via try-catch.</param>
    public static System.Diagnostics.Process StartProcess(
        string programName,
        System.Diagnostics.ProcessWindowStyle processWindowStyle,
        bool errorHandling
    )
    {
        return StartProcess(
            programName,
            processWindowStyle,
            "",
            errorHandling
        );
    }

    /// <summary>
    /// Starts a process in a specific window style with optional arguments and error handling.
    /// </summary>
    /// <param name="programName">Name of the process to start (typically a filename).</param>
    /// <param name="processWindowStyle">Window style to render the process with.</param>
    /// <param name="arguments">Any startup settings to pass to the application.</param>
    /// <param name="errorHandling">Whether or not the method should perform error handling via try-catch.</param>
    public static System.Diagnostics.Process StartProcess(
        string programName,
        System.Diagnostics.ProcessWindowStyle processWindowStyle,
        string arguments,
        bool errorHandling
    )
    {
        System.Diagnostics.ProcessStartInfo processInfo = new System
            .Diagnostics
            .ProcessStartInfo(programName)
        { WindowStyle = processWindowStyle, };

        // With shell execute, programName may also be a document or other file that opens with its
        // associated program, not only an executable.
        processInfo.UseShellExecute = true;

        // Null or empty arguments leave the start info's default in place.
        if (!string.IsNullOrEmpty(arguments))
        {
            processInfo.Arguments = arguments;
        }

        // Stays null when a suppressed start error occurs, and also when the shell starts no new
        // process, so callers must check for null.
        System.Diagnostics.Process process = null;

        try
        {
            process = System.Diagnostics.Process.Start(processInfo);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            // Only Win32Exception is handled here. When errorHandling is true it is rethrown as a
            // plain Exception with the original kept as the inner exception. Other exception types
            // always propagate.
            if (errorHandling)
            {
                throw new System.Exception(e.Message, e);
            }
        }

        return process;
    }
}
