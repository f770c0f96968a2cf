// dotnet run --project example -- [stage]: plays a stage from commands typed one a line (see Host).
using System;

int stage = args.Length > 0 ? int.Parse(args[0]) : 1;
var host = new Host(Console.Out);
host.Load(stage);
string line;
while ((line = Console.ReadLine()) != null && host.Run(line))
{
}
