// Stand-in for the KM kernel's LIRA folder lookup (COM class "Km.KmLiraDirectories").
// LIRA keeps its folders in the registry; here they are the values of
// HKEY_CURRENT_USER\Software\JALTAVIO\LIRA-SAPR\Directories named as LiraDirEnum without "kLiraDir_"
// (Base, Settings, Res, Help, Dbase, TextData, Data, Work, Rez). A folder that is not set is "".
using Microsoft.Win32;

namespace KM
{
    public class KmLiraDirectories
    {
        public const string RegistryKey = @"HKEY_CURRENT_USER\Software\JALTAVIO\LIRA-SAPR";

        public virtual string GetDir(LiraDirEnum Dir)
        {
            return (string)Registry.GetValue(RegistryKey + @"\Directories", Dir.ToString().Substring("kLiraDir_".Length), "") ?? "";
        }
    }
}
