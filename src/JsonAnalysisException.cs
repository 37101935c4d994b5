/*
 * Exception with an optional message, documented as the error raised when JSON parsing fails.
 */
using System;
using Object = System.Object;

/// <summary>
/// Json解析异常类
/// </summary>
public class JsonAnalysisException : Exception
{
    public JsonAnalysisException()
    {
    }
    public JsonAnalysisException(string excptionMessage) :
        base(excptionMessage)
    {

    }
}
