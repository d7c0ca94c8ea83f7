// Namespaces the scripts import (FacebookModel.cs, GlobalActionQueue.cs) but take nothing from;
// empty declarations let their using directives compile.
namespace Evvezo.Data.GameSave
{
}

namespace Evvezo.PianoChallenge
{
}
