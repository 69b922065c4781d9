/*
 * Declares an empty class Compile in the code-generator editor namespace; it has no members.
 */
using UnityEngine;
using DesperateDevs.CodeGeneration.CodeGenerator.Unity.Editor;

namespace DesperateDevs.CodeGeneration.CodeGenerator.Unity.Editor
{
    class Compile
    {

    }
}
