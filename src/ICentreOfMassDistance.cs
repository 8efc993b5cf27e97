/*
 * Stores a Vector3 peviousCentreOfMass and a float distance, both as read-write properties.
 */
using UnityEngine;

interface ICentreOfMassDistance
{
    Vector3 peviousCentreOfMass { get; set; }
    float distance { get; set; }
}
