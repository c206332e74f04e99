using Models.Suppliers;
using Models.Suppliers.Engine;
using UnityEngine.UIElements;

namespace Scenes.Teams.TeamItemEdit.TeamItemSuppliersEditContent.SupplierElements
{
}
