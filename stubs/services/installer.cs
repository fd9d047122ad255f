// Stand-in for the studio installer and the firmware updater that the update service stand-in
// (stubs/services/services.py) serves: run, it records its path and arguments in the service's folder.
using System;
using System.IO;

class Installer
{
    static void Main(string[] args)
    {
        File.AppendAllText(Environment.GetEnvironmentVariable("DALTELIO_SERVICES_DIR") + "/started.txt",
                           typeof(Installer).Assembly.Location + " " + string.Join(" ", args) + "\n");
    }
}
