// Stand-in of the script runtime's built-in functions that src/ calls.
namespace UnityScript.Lang
{
    public static class UnityBuiltins
    {
        // The whole part of the value.
        public static int parseInt(float value) { return (int)value; }
    }
}
