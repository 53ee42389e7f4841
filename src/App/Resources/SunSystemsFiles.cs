using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.App.Resources
{
    /// <summary>
    /// This class maintains all SunSystems files.
    /// 
    /// It instantiates and encapsulates all the resource files
    /// required to maintain sequence for SunSystems.
    /// </summary>
    public class SunSystemsFiles
    {
        /// <summary>
        /// Kept only so the macro file can be built from it on first use.
        /// </summary>
        SunSystems4Controller _controller;

        MacroFile _macroFile;
        TemplateFile _templateFile;
        MessageFile _msgFile;

        /// <summary>
        /// SunSystemsFiles
        /// </summary>
        /// <param name="controller"></param>
        public SunSystemsFiles(SunSystems4Controller controller)
        {
            _controller = controller;
            // The template and message files are created together with this object.
            _templateFile = new TemplateFile();
            _msgFile = new MessageFile();
        }

        /// <summary>
        /// TemplateFile
        /// </summary>
        public TemplateFile TemplateFile
        {
            get
            {
                return _templateFile;
            }
        }

        /// <summary>
        /// MessageFile
        /// </summary>
        public MessageFile MessageFile
        {
            get
            {
                return _msgFile;
            }
        }

        /// <summary>
        /// MacroFile
        /// </summary>
        public MacroFile MacroFile
        {
            get
            {
                // The macro file is created on first access, and the same instance is returned
                // after that.
                if (_macroFile == null)
                {
                    _macroFile = new MacroFile(_controller);
                }
                return _macroFile;
            }
        }
    }
}
