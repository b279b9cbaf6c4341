// Stand-in for the obfuscator's table of hidden strings, which the build of the program injects
// into this assembly. It holds no strings and decodes nothing: every id comes back as its own text.
namespace wEb4CADs0LY97IX0LX
{
    public static class Pr08NApM2bFKWNJ84d
    {
        public static object G6wstmtxmA(int id)
        {
            return id.ToString();
        }
    }
}
