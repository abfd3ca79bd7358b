/*
 * Holds a paged REST response in two shapes: a single-entry form, and a list form derived from it
 * with the entry type set to List<T>, so both share the status and paging fields. An implicit
 * conversion lifts the single form into the list form. The list form adds read helpers and an
 * element-wise mapping to another entry type.
 */
using System.Collections.Generic;
using System.Linq;

namespace TORVATRA.Unity
{
	public class RestApiSimplexResult<T>
	{
		public RestApiSimplexResult() { }
		
		public int             statusCode { get; set; }
		public int?            totalResults { get; set; }
		public int?            itemsPerPage { get; set; }
		public int?            startIndex { get; set; }
		public T               entry { get; set; }

		/// <summary>
		/// Wraps the single entry in a one-element list, so a null entry yields a list holding one
		/// null rather than a null list.
		/// </summary>
		public static implicit operator RestApiResult<T>(RestApiSimplexResult<T> other)
		{
			return new RestApiResult<T>()
			{
				statusCode     = other.statusCode,
				totalResults   = other.totalResults,
				itemsPerPage   = other.itemsPerPage,
				startIndex     = other.startIndex,
				entry          = new List<T>
				{
					other.entry
				}
			};
		}
	}
	public class RestApiResult<T> : RestApiSimplexResult<List<T>>
    {
        public RestApiResult() { }

        public IEnumerable<T> GetEntry()
        {
            return entry;
        }

        public T GetFirstEntry()
        {
            // Returns default(T) both when the list is null and when it is empty.
            if (entry == null)
            {
                return default(T);
            }
            return entry.FirstOrDefault();
        }

        internal RestApiResult<U> Convert<U>(System.Func<T, U> converter)
        {
            return new RestApiResult<U>()
            {
                statusCode = this.statusCode,
                totalResults = this.totalResults,
                itemsPerPage = this.itemsPerPage,
                startIndex = this.startIndex,
                entry = this.entry == null ? null : this.entry.Select(x => converter(x)).ToList()
            };
        }
    }
}
