/*
 * Chooses the startup language id and applies it as the current thread's culture. The constructor
 * tries the first command-line argument, then GetByOperatingSystem, which returns int.MinValue,
 * then the thread's existing culture. ChangeLanguage resets any id outside Configuration.Languages
 * to 2057 before switching.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading;

namespace Landeno.Fennorix.Catalogue.Localisation
{
    public class Internalisation : IInternalisation
    {
        public int LanguageId { get; private set; }
        public IList<int> AllowedLanguages { get; private set; }

        public Internalisation()
        {
            AllowedLanguages = Configuration.Languages;
            LanguageId = GetByCommandLine();
            if (LanguageId < 0)
            {
                LanguageId = GetByOperatingSystem();
            }
            if (LanguageId < 0)
            {
                LanguageId = GetByAppSelection();
            }

            ChangeLanguage(LanguageId);
        }

        private int GetByAppSelection()
        {
            return Thread.CurrentThread.CurrentCulture.LCID;
        }

        private int GetByCommandLine()
        {
            string[] args = Environment.GetCommandLineArgs();
            var result = int.MinValue;
            if(args.Length > 1)
            {
                // TryParse writes 0 when args[1] is not an integer, so an argument like "en"
                // yields 0, skips both fallbacks and is reset to 2057.
                int.TryParse(args[1], out result);
            }
            return result;
        }

        private int GetByOperatingSystem()
        {
            return int.MinValue;
        }

        private int CheckOrReset(int langId)
        {
            // An unlisted id, such as 1031, falls back to 2057.
            if (!AllowedLanguages.Contains(langId))
            {
                langId = 2057;
            }
            return langId;
        }

        public void ChangeLanguage(int lcid)
        {
            lcid = CheckOrReset(lcid);
            if (lcid > 0)
            {
                var ci = new CultureInfo(lcid);
                // Only the calling thread's culture and UI culture change.
                Thread.CurrentThread.CurrentCulture = ci;
                Thread.CurrentThread.CurrentUICulture = ci;
                LanguageId = lcid;
            }
        }
    }
}
