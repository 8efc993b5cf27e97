/*
 * Tells whether a process with exactly the given name exists and has not exited. Any exception
 * while listing or inspecting processes is logged and reported as running, so a failed check never
 * reads as absent.
 */
using System;
using System.Diagnostics;
using Mothership;
using UnityEngine;

sealed class ProcessChecker
{

    public static bool IsProcessRunning(string name)
    {
        try
        {
            Process[] processlist = Process.GetProcesses();
            foreach (Process theprocess in processlist)
            {
                if (theprocess.ProcessName == name && !theprocess.HasExited)
                {
                    return true;
                }
            }
        }
        catch(Exception e)
        {
            Utility.Console.Log("Error Checking for Process: " + e.Message);
            return true;
        }

        return false;
    }

}
