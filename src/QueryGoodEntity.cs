/*
 * One page of goods returned by QueryGoodList, with its paging counts and records.
 */
using System.Collections.Generic;

public class QueryGoodEntity
{
    public int pageIndex;

    public int pageSum;

    public int pageSize;

    public int recordSum;

    public List<GoodEntity> recordList;
}
