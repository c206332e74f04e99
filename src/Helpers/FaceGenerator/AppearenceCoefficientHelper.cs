/*
 * Finds an appearance coefficient by path in the AppearenceCoefficient file: parts a and b match
 * Path "a/b"; a missing root, entry or Value gives 100.
 */
using System.Linq;

namespace Helpers.FaceGenerator
{
    public static class AppearenceCoefficientHelper
    {
        public static int GetCoefficient(string[] pathParts)
        {
            var path = string.Join("/", pathParts);
            var item = LoadFilesHelper.LoadFile("AppearenceCoefficient").Root?.Elements()
                .FirstOrDefault(element => (string)element.Attribute("Path") == path);
            return (int?)item?.Attribute("Value") ?? 100;
        }
    }
}
