/// <summary>
/// Holds two program-wide static lookup tables that map name strings to integers.
/// </summary>
class CodePageTables
    {  
        internal static System.Collections.Generic.Dictionary<string, int> CountryCodes;
        internal static System.Collections.Generic.Dictionary<string, int> CodePageNames; 
        
    }
