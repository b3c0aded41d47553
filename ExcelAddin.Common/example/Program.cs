using System;
using ExcelAddin.Common;

// Saves the proxy given as: server port username password
class Program
{
    static void Main(string[] args)
    {
        CommonClass common = new CommonClass();
        common.Proxyserver = args[0];
        common.Proxyport = args[1];
        common.username = args[2];
        common.password = args[3];
        common.proxyinsert();
        Console.WriteLine(common.path);
    }
}
