using System.Collections.Generic;
using System.Linq;

namespace RalmeLia.Data.SqlServer
{
    /// <summary>
    /// SqlServer 프로시저 명령 생성구문 분석기 클래스 입니다.
    /// </summary>
    class SqlServerProcedureBuilderParser : ProcedureBuilderParser
    {
        /// <summary>
        /// SqlServer 프로시저 명령 생성구문 분석기 클래스의 새 인스턴스를 초기화 합니다.
        /// </summary>
        /// <param name="factory">SQL 명령을 생성하는 팩토리 객체.</param>
        /// <param name="helper">SQL 구문을 생성하는데 필요한 기능을 제공하는 도우미 객체.</param>
        /// <param name="typeMapper">데이터베이스 밴더에서 사용하는 타입을 .NET과 매핑하는 객체.</param>
        public SqlServerProcedureBuilderParser(ISqlStatementFactory factory, ISqlGenerationHelper helper, ITypeMapper typeMapper)
            : base(factory, helper, typeMapper)
        { }

        /// <summary>
        /// 원시 SQL 문자열을 스캔하여 토큰들을 반환 합니다.
        /// </summary>
        /// <param name="rawString">구문 분석할 원시 SQL 문자열.</param>
        /// <returns>원시 SQL 문자열에서 추출한 토큰 목록.</returns>
        protected override IEnumerable<SqlToken> ParseTokens(string rawString)
        {
            // SqlServerSqlTokenizer을 사용하여 분석합니다.
            using (ISqlTokenizer tokenizer = new SqlServerSqlTokenizer(rawString, _helper))
            {
                // The tokens are copied into a list while the tokenizer is still open. The using
                // block disposes the tokenizer as soon as this method returns, so any reading
                // after that point would happen on a disposed object.
                return tokenizer.ToList();
            }
        }        
    }
}
