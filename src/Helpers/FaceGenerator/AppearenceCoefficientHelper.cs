using System.Linq;

namespace Helpers.FaceGenerator
{
    /// <summary>How often a face element appears, 0..100 (data file AppearenceCoefficient: Item Path, Value); 100 when not listed.</summary>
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
