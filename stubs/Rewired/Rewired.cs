// Stand-in for Rewired: src only names the namespace in a using line.
namespace Rewired
{
}
