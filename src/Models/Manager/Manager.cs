/*
 * Stored manager record that DisplayManager wraps; SetFaceID feeds the avatar generator, and
 * Birthday is read back adjusted there.
 */
using System;
using System.Collections.Generic;

namespace Models.Manager
{
    public class Manager
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int SelectedSelfDevelopmentId { get; set; }
        public int SelectedDepositId { get; set; }

        public Dictionary<string, int> SetFaceID { get; set; }

        public DateTime Birthday { get; set; }

        public bool IsRetire { get; set; }
    }
}
