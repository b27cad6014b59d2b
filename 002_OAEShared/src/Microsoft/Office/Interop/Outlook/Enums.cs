//Enums from MS Outlook

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Gives the flag-interval enumeration once under each of two namespaces, both with the same
    /// six values 0 to 5. TypeIdentifier ties each enum, by GUID and name, to the matching COM
    /// interop type.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlMarkInterval")]
    public enum OlMarkInterval
    {
        olMarkToday = 0,
        olMarkTomorrow = 1,
        olMarkThisWeek = 2,
        olMarkNextWeek = 3,
        olMarkNoDate = 4,
        olMarkComplete = 5,
    }
}

//Enums from Redemption

namespace Redemption
{
    /// <summary>
    /// This copy has its own GUID and name, so it stays a type distinct from the Outlook enum.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2d5e2d34-bed5-4b9f-9793-a31e26e6806e", "Redemption.OlMarkInterval")]
    public enum OlMarkInterval
    {
        olMarkToday = 0,
        olMarkTomorrow = 1,
        olMarkThisWeek = 2,
        olMarkNextWeek = 3,
        olMarkNoDate = 4,
        olMarkComplete = 5,
    }
}
