/// <summary>
/// Plain data holder for a command status: last command and sequence numbers, status code, and four
/// bytes.
/// </summary>
public class CommandStatus
{
    public int lastReceivedCommandId;
    public int status;
    public int lastReceivedSequenceNumber;
    public byte byte_4;  //  data
    public byte byte_5;  //  data 
    public byte byte_6;  //  data 
    public byte byte_7;  //  data 
}
