/*
 * Runs Bat through Install and then Commit on a background thread, waits for a window to open,
 * closes it, and checks that Commit then finishes.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BatExec;
using Xunit;

public class BatTests
{
    [Fact]
    public void CommitShowsItsFailureAndReturnsOnceTheBoxIsClosed()
    {
        var bat = new Bat { Context = new InstallContext() };
        var savedState = new Hashtable();
        bat.Install(savedState);
        var commit = new Thread(() => bat.Commit(savedState));
        commit.Start();

        Form box = null;
        // Polls every 100 ms, up to 300 times or about 30 seconds, for the first open form.
        for (int i = 0; i < 300 && box == null; i++)
        {
            Thread.Sleep(100);
            box = Application.OpenForms.Cast<Form>().FirstOrDefault();
        }
        Assert.NotNull(box);
        // Invoke runs Close on the thread that created the form's handle.
        box.Invoke(new Action(box.Close));
        Assert.True(commit.Join(TimeSpan.FromSeconds(30)));
    }
}
