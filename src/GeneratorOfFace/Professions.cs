/*
 * Face generator enums: four professions and six face parts, Body through Barber.
 */
namespace GeneratorOfFace
{
    public enum Professions { Driver, Designer, Engineer, Manager }

    public enum FacesElements { Body, Cheeks, Eyes, Hair, Nose, Barber }
}
