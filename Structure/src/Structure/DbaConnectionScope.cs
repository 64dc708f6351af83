using System;
using System.Data;

namespace Structure
{
    /// <summary>Opens the connection of a DBA for a using block if it is not open, and closes it again at the end.</summary>
    public sealed class DbaConnectionScope : IDisposable
    {
        private readonly bool _opened;

        public DbaConnectionScope(DBA dba)
        {
            Dba = dba;
            if (dba.State != ConnectionState.Open)
            {
                dba.OpenDBConnection();
                _opened = true;
            }
        }

        public DBA Dba { get; }

        public void Dispose()
        {
            if (_opened)
                Dba.CloseDBConnection();
        }
    }
}
