using System.Resources;
using System.Reflection;



/// <summary>
///     Gives access to the localized strings.
/// </summary>
public class ResourceStrings
{
    public static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("SolleNix.Strings", Assembly.GetExecutingAssembly());
}
