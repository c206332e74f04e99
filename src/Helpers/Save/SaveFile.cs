namespace Helpers.Save
{
    /// <summary>The save format: one JSON object with the header, the database and its images.</summary>
    public class SaveFile
    {
        public SavingMeta Meta { get; set; }
        public Memory Memory { get; set; }
        public SavingResources Resources { get; set; }
    }
}
