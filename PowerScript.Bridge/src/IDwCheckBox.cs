/*
 * Writable check-box settings: Off, On, Other and Text are plain strings, with LeftText, Scale,
 * ThreeD and ThreeStates as flags.
 */
using DallaVo.Data;

namespace PowerScript.Bridge;

public interface IDwCheckBox : IDwReadOnlyCheckBox, IDw<IDwCheckBox>, IDw
{
    new bool LeftText { get; set; }

    new string Off { get; set; }

    new string On { get; set; }

    new string Other { get; set; }

    new bool Scale { get; set; }

    new string Text { get; set; }

    new bool ThreeD { get; set; }

    new bool ThreeStates { get; set; }
}
