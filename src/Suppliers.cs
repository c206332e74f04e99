/*
 * Supplier shapes: the supplier kinds, a stored supplier's id, name and finance, and a display
 * form that adds the current project and logo access.
 */
using UnityEngine;

public enum SupplierType { Engine, Tyre, Brakes, Hydraulics, Gearbox, Suspension, Parts }

public interface ISupplier
{
    int Id { get; set; }
    string Name { get; set; }
    int Finance { get; set; }
}

public interface IDisplaySupplier
{
    int Id { get; }
    string Name { get; set; }
    int Finance { get; set; }
    IDisplaySupplierProject CurrentProject { get; }
    Texture Logo();
    void SetLogo(Texture2D texture);
}

public interface IDisplaySupplierProject
{
    int Quality { get; set; }
    int Reliability { get; set; }
}
