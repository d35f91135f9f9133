using System.Windows.Forms;

namespace LandeTec
{
}
