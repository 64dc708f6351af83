/*
 * Supplies the process's standard output writer to the TextLoggerFactory base.
 */
using System;

namespace Landeno.Infrastructure.Logging.Impl
{
    public class ConsoleLoggerFactory : TextLoggerFactory
    {
        public ConsoleLoggerFactory() : base(Console.Out)
        {
        }
    }
}
