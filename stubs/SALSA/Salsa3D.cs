// Stand-in for CrazyMinnow.SALSA: src/ only names the namespace, so it holds one plain type.
namespace CrazyMinnow.SALSA
{
    public class Salsa3D
    {
    }
}
