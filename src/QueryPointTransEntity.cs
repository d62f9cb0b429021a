/*
 * A page of points-ledger entries with the same paging fields as QueryGoodEntity.
 */
using System.Collections.Generic;

public class QueryPointTransEntity
{
    public int pageIndex;

    public int pageSum;

    public int pageSize;

    public int recordSum;

    public List<PointTransEntity> recordList;
}
