/*
 * A scene class whose only member is the public CriAtomSource field cri.
 */
using Core;

namespace Scenes.Unit
{
    public class UnitScene : BaseScene
    {
        public CriAtomSource cri;
    }
}
