/*
 * Writes an injected byte array to a file, replacing any existing content, then stores the same
 * array in ClientCache.cachedAvatarData and passes it to the success callback if one was set.
 */
using Svelto.ServiceLayer;
using System.IO;

internal sealed class FileWriteRequest : IFileWriteRequest, IServiceRequest<byte[]>, IAnswerOnComplete<byte[]>, IServiceRequest
{
	public FileWriteRequest()
	{
		this.data = null;
	}

	public void Inject(byte[] value)
	{
		this.data = value;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<byte[]> serviceAnswer)
	{
		this.answer = serviceAnswer;
		return this;
	}

	/// <summary>
	/// If opening or writing throws, the exception propagates before the cache update and the
	/// callback.
	/// </summary>
	public void Execute()
	{
		using (FileStream fileStream = new FileStream(StringLookup.Lookup(1458804546), FileMode.Create, FileAccess.Write))
		{
			fileStream.Write(this.data, 0, this.data.Length);
		}
		ClientCache.cachedAvatarData = this.data;
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed(this.data);
		}
	}

	private byte[] data;

	private IServiceAnswer<byte[]> answer;
}
