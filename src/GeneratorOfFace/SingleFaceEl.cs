/*
 * Describes one face sprite by pulling numeric element ids, the element type and the profession
 * out of the segments of its resource path. Ids and profession are found by substring markers in
 * any segment. The element type is taken from the first segment, and the appearance coefficient is
 * delegated to a helper.
 */
using UnityEngine;
using System.Linq;
using Helpers.FaceGenerator;
using GeneratorOfFace;
using System.Collections.Generic;

namespace GeneratorOfFace
{
class SingleFaceEl
{
    public FacesElements Type { get; private set; }
    public Professions profession { get; private set; }
    public int Coefficient { get; private set; }
    public Sprite FaceSprite { get; private set; }
    public string DriverUniform;
    /// <summary>
    /// Every key starts at 0, and that value stays when the path has no matching segment.
    /// </summary>
    public Dictionary<string, int> ElementId = new Dictionary<string, int>()
    {
        { "Gender", 0},
        { "Race", 0},
        { "Cheeks", 0},
        { "Style", 0},
        { "Hairstyle", 0},
        { "Color", 0},
        { "Body", 0},
        { "Nose", 0},
        { "Eyes", 0}
    };
    public SingleFaceEl(Sprite faceSprite, string[] path)
    {
        FaceSprite = faceSprite;
        ElementId["Gender"] = GetNumberPast("Gender_", path);
        ElementId["Race"] = GetNumberPast("Race_", path);
        ElementId["Cheeks"] = GetNumberPast("Cheeks_", path);
        ElementId["Style"] = GetNumberPast("Style_", path);
        ElementId["Hairstyle"] = GetNumberPast("Hairstyle_", path);
        ElementId["Color"] = GetNumberPast("Color_", path);
        ElementId["Body"] = GetNumberPast("Body-", path);
        ElementId["Nose"] = GetNumberPast("Nose_", path);
        ElementId["Eyes"] = GetNumberPast("Eyes_", path);
        Type = GetType(path[0]);
        // Profession markers are checked in the order Driver, Designer, Engineer, Manager, and the
        // first match wins. With no match the property keeps its default value.
        if (path.Any(x => x.Contains("Driver")))
        {
            profession = Professions.Driver; 
            // For drivers the last path segment is kept as the uniform name.
            DriverUniform = path.Last();
        }
        else if (path.Any(x => x.Contains("Designer")))
        {
            profession = Professions.Designer;
        }
        else if (path.Any(x => x.Contains("Engineer")))
        {
            profession = Professions.Engineer;
        }
        else if (path.Any(x => x.Contains("Manager")))
        {
            profession = Professions.Manager;
        }
        Coefficient = AppearenceCoefficientHelper.GetCoefficient(path);
    }

    private int GetNumberPast(string value, string[] path)
    {
        // Takes the first segment containing the marker, strips the marker and parses the rest;
        // for example, "Race_2" with "Race_" gives 2. A missing or non-numeric segment gives 0.
        var foundedValue = path?.FirstOrDefault(x => x.Contains(value))?.Replace(value, "");
        int.TryParse(foundedValue, out var result);
        return result;
    }
    private FacesElements GetType(string first_part_of_path)
    {
        var face = new FacesElements[6];
        System.Enum.GetValues(typeof(FacesElements)).CopyTo(face, 0);
        // Returns the first enum value whose name starts with the given segment; First throws when
        // none does.
        return face.First(x => x.ToString().StartsWith(first_part_of_path));
    }



}
}
