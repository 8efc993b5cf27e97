/*
 * Plain data record for a robot: an identifier, name and category string keys, a class, and two
 * raw byte arrays for its data and colours, all set by the constructor.
 */
using ExitGames.Client.Photon;

public class RobotPartData
{
    public string	RobotId;
    public string	NameStrKey;
    public string	RobotClass;
    public string	CategoryStrKey;
    public byte[]	Data;
    public byte[]	ColourData;

    public RobotPartData(string p_robotId, string p_nameStrKey, string p_robotClass, string p_categoryStrKey, byte[] p_data, byte[] p_colourData)
    {
        RobotId			= p_robotId;
        NameStrKey		= p_nameStrKey;
        RobotClass		= p_robotClass;
        CategoryStrKey	= p_categoryStrKey;
        Data			= p_data;
        ColourData		= p_colourData;
    }
}
