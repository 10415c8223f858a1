/*
 * Names searchable item kinds: five category levels, medicines, restricted entries and
 * medications.
 */
namespace BriviTec.Mobile.Enums
{
    public enum SearchEnum
    {
        Level1Category,
        Level2Category,
        Level3Category,
        Level4Category,
        Level5Category,
        Medicine,
        Restricted,
        Medication
    }

}
