using Models.Suppliers;
using Models.Suppliers.Gearbox;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
}
