/*
 * Wraps a TechnicSpec; Clone passes the other spec's technicSpec to this one's TechnicSpec.Clone.
 */
using System;

[Serializable]
public class VehicleSpec
{
    public TechnicSpec technicSpec = new TechnicSpec();

    public void Clone(VehicleSpec other)
    {
        technicSpec.Clone(other.technicSpec);
    }
}
