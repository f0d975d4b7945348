// The short example that does Android's part: finds the activity marked MainLauncher among the
// app's assemblies, starts it on the phone stand-in and feeds it standard input, a command a line.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using StandIn;

var activity = Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
    .Select(file => { try { return Assembly.LoadFrom(file).GetTypes(); } catch (Exception) { return new Type[0]; } })
    .SelectMany(types => types)
    .First(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

Phone.Echo = Console.Out;
Phone.Start(activity);
string line;
while ((line = Console.ReadLine()) != null)
{
    if (line.Trim() == "") continue;
    Phone.Send(line);
    if (line.Trim() == "quit") break;
}
