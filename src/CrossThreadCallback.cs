/*
 * Declares a delegate type that takes one integer value.
 */
namespace TALLENEX.Applications.StruWalker.RevitImportAddIn
{
    internal delegate void CrossThreadCallback(int value);
}
