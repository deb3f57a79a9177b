using System;

namespace ZenleVia
{
    /// <summary> Marks a method as a console command under the given name. </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ConsoleCommandAttribute : Attribute
    {
        public string Command { get; }

        public ConsoleCommandAttribute(string command)
        {
            Command = command;
        }
    }
}
