/*
 * Declares ScriptController, a public class with only an empty parameterless constructor.
 */
using Magicka.GameLogic.Entities;
using Microsoft.Xna.Framework;

namespace Magicka.GameLogic
{
    public class ScriptController
    {
        public ScriptController()
        {
        }
    }
}
