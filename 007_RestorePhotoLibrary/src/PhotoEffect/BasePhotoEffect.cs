/*
 * Builds pack URIs that locate pixel shader files inside this assembly's PhotoEffect/Effects
 * folder, for ShaderEffect subclasses to load. The assembly's short name is worked out on first
 * use and cached in a static field.
 */
using System;
using System.Windows;
using System.Windows.Media.Effects;
using System.Reflection;
using System.Windows.Controls;

namespace RestorePhotoLibrary.PhotoEffect
{
    public class BasePhotoEffect : ShaderEffect
    {
        public BasePhotoEffect() { }
        #region Shader Helper Methods

        public static Uri MakePackUri(string pixelShaderName)
        {
            return new Uri("pack://application:,,,/" + AssemblyShortName + ";component/PhotoEffect/Effects/" + pixelShaderName);
        }

        static string _assemblyShortName;
        static string AssemblyShortName
        {
            get
            {
                if (_assemblyShortName == null)
                {
                    // Assembly.ToString gives the full display name, and the text before the first
                    // comma is the simple name.
                    _assemblyShortName = typeof(BasePhotoEffect).Assembly.ToString().Split(',')[0];
                }

                return _assemblyShortName;
            }
        }
        #endregion
    }
}
