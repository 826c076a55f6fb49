/*
 * Holds a list of error items. From their values it derives summary statistics, a worst-first
 * subset and a reduced series for charts, and it can link each item to a source object by index. A
 * set is built from a raw double array or from another set, and only the list is serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    [Blur("ErrorSet")]
    public class ErrorSet : IBlurSerializable
    {
        public GarsaliaThreadSafeList<ErrorItem> ErrorList;

        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(ErrorList);
        }

        protected ErrorSet(BlurSerializer s)
        {
            ErrorList=s.ReadGarsaliaThreadSafeObjectList<ErrorItem>();
        }

        public ErrorSet()
        {
            ErrorList = new GarsaliaThreadSafeList<ErrorItem>();
        }

        public ErrorSet(ErrorSet source)
        {
            ErrorList=source.ErrorList.MakeCopy();
        }

        public ErrorSet(double[] errors)
        {
            if (errors==null||!errors.Any())
            {
                ErrorList=new GarsaliaThreadSafeList<ErrorItem>();
                return;
            }

            var list = errors.Select(error=>new ErrorItem(){Value=error}).ToList();
            ErrorList = new GarsaliaThreadSafeList<ErrorItem>(list);
        }

        public ErrorStatistics ComputeErrorStatistics()
        {
            var lst = ErrorList.Select(pt => pt.Value).ToList();
            // An empty list gives null rather than statistics, so callers must handle null.
            if (!lst.Any())
                return null;

            return new ErrorStatistics(lst);
        }

        public FitResults ComputeStatistics()
        {
            var lst = ErrorList.ToList().Select(pt => pt.Value).ToList();
            if (!lst.Any())
                return null;

            var ret = new FitResults
            {
                Count = lst.Count,
                Avg = lst.Avg(),
                Max = lst.MaxAbs(),
                Rms = lst.RMS()
            };
            return ret;
        }
        
        public List<ErrorItem> ErrorListWorstSubset(int desiredCount)
        {
            // Items are ranked by absolute value, so -5 comes before 3. Asking for more items than
            // exist returns all of them.
            return ErrorList.OrderByDescending(error => Math.Abs(error.Value)).Take(desiredCount).ToList();
        }

        public List<ErrorItem> GetLimitedResolutionForChart(int desiredResolution)
        {
            // Lists shorter than twice the resolution are returned whole; with a resolution of
            // 100, a list of 150 comes back unchanged.
            if (ErrorList.Count < desiredResolution * 2)
            {
                return ErrorList.GetCopy();
            }

            var bucketIncrement = ErrorList.ComputeIncrement(desiredResolution);
            var ret = new List<ErrorItem>();
            // Bucket bounds are doubles, so fractional increments work, and the index is truncated
            // when reading.
            for (double start = 0; start < ErrorList.Count; start += bucketIncrement)
            {
                var values = new List<double>();
                for (var i = start; i < (start + bucketIncrement) && i < ErrorList.Count; i++)
                {
                    values.Add(ErrorList[(int)i].Value);
                }

                var itemsToAdd = new List<double>();
                // A bucket keeps all of its values when it has fewer than three. Otherwise it
                // keeps only its minimum and then its maximum, so peaks still show.
                if (values.Count < 3)
                {
                    itemsToAdd.AddRange(values);
                }
                else
                {
                    itemsToAdd.Add(values.Min());
                    itemsToAdd.Add(values.Max());
                }

                foreach (var item in itemsToAdd)
                {
                    // Reduced items carry only a value; names and sources are dropped.
                    ret.Add(new ErrorItem()
                    {
                        Value = item
                    });
                }
            }

            return ret;
        }

        public void SetSourceEntities(List<object> sources, bool setNames = false)
        {
            if (sources==null)
                return;

            // Sources are matched to items by index, so a count mismatch leaves every item
            // unchanged.
            if (sources.Count!=ErrorList.Count)
                return;//if they aren't the same number, don't bother

            for (int i = 0; i < sources.Count; i++)
            {
                this.ErrorList[i].SourceEntity = sources[i];
                // A source that is not a Toy sets the name to null.
                if(setNames)
                    this.ErrorList[i].Name=(sources[i] as Toy)?.Name;
            }
        }
    }
}
