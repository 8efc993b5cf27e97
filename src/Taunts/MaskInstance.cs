/*
 * Holds data describing masks placed on a machine: a rotation wrapper built from a byte
 * orientation key; an instance record with anchor position, group name, orientation and missing
 * part ids; and a per-piece record of grid location, cube id and orientation byte.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Taunts
{
    public struct MaskOrientation
    {
        public MaskOrientation(MaskOrientation orientation)
        {
            _orientation = orientation._orientation;
        }

        public MaskOrientation(byte orientationKey)
        {
            // The key must be a valid index into CubeOrientationData.Orientations.
            _orientation = CubeOrientationData.Orientations[orientationKey];
        }

        public void AdjustByInverse(MaskOrientation orientation)
        {
            // Multiplying by the inverse on the right removes the given rotation from this one,
            // giving this orientation relative to the other.
            _orientation = _orientation * Quaternion.Inverse(orientation._orientation);
        }

        public void Default()
        {
            _orientation = Quaternion.AngleAxis(0f, Vector3.forward); //0 degree quaternion
        }

        public Quaternion ToQuaternion()
        {
            return _orientation;
        }

        Quaternion _orientation;
    }

    public class MaskInstance
    {
        public MaskInstance(Vector3 maskAnchorLocation, string maskGroupName, MaskOrientation maskOrientation)
        {
            MaskAnchorLocation = maskAnchorLocation;
            MaskGroupName = maskGroupName;
            MaskOrientation = maskOrientation;
        }

        public Vector3 MaskAnchorLocation;
        public string MaskGroupName;
        public MaskOrientation MaskOrientation;
        public List<uint> PartsMissing = new List<uint>();
    }

    public class MachineMapMaskPieceInfo
    {
        public MachineMapMaskPieceInfo(Byte3 location, uint cubeId, byte orientation)
        {
            this.location = location;
            this.cubeId = cubeId;
            this.orientation = orientation;
        }

        public Byte3 location;
        public uint cubeId;
        public byte orientation;
    }
}
