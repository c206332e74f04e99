namespace GeneratorOfFace
{
    public enum Professions { Driver, Designer, Engineer, Manager }

    /// <summary>The face parts, named as the first folders under Media/FG.</summary>
    public enum FacesElements { Body, Cheeks, Eyes, Hair, Nose, Barber }
}
