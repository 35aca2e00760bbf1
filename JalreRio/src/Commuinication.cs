/*
 * Declares the contract for a byte-level channel: open it with a descriptor string, read and write
 * byte buffers with a bool result, check for pending input, close it, and simulate input.
 */
using static JalreRio.Driver;

namespace JalreRio
{
    public interface Communication 
    {
        bool Read(byte[] DataBuffer, uint BytesToRead);
        bool Read(byte[] DataBuffer, int Offset, uint BytesToRead);

        bool Exist
        {
            get;
        }      
        bool Write(byte[] dataBuffer, uint numBytesToWrite);
        void Initialize();
        bool Open(string Descriptor);
        void Close();
        bool BufferEmpty();

        IOPin InPortSimulator { get; set; }
        void CaptureSimulator();
    }
}
