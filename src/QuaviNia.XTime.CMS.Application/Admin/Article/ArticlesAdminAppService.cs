/*
 * Serves the admin side of articles: it reads one article together with its channel, site,
 * creator, categories, tags and body text, pages through a channel's articles with optional
 * filters, and creates, edits, flags or deletes articles. Body text is kept in separate
 * article-info records keyed by ArticleId, and categories and tags are linked through join
 * records. Writes use a fixed order: the domain managers build or change the Articles entity, the
 * repositories persist it, and then the category and tag admin services write the link records.
 * InsertAsync opens its own unit of work and commits it only after every step succeeds, while
 * UpdateAsync relies on the UnitOfWork attribute.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using QuaviNia.XTime.CMS.Article;
using QuaviNia.XTime.CMS.Article.Admin.Dtos;
using QuaviNia.XTime.CMS.Article.Manager;
using QuaviNia.XTime.CMS.Enum.Article;
using QuaviNia.XTime.CMS.Exceptions;
using QuaviNia.XTime.CMS.User;
using QuaviNia.XTime.Site.Common;
using QuaviNia.XTime.Site.Site;
using Volo.Abp.Uow;

namespace QuaviNia.XTime.CMS.Admin.Article
{
    /// <summary>
    /// Every dependency arrives through constructor injection. The category and tag link work is
    /// handed to the two admin app services instead of being done through the join repositories
    /// directly.
    /// </summary>
    public class ArticlesAdminAppService : ApplicationService, IArticlesAdminAppService
    {
        private readonly IArticlesRepository _articlesRepository;
        /// <summary>
        /// Domain manager that builds new Articles entities and applies field, status, top and hot
        /// changes before the repository persists them.
        /// </summary>
        private readonly ArticlesManager _articlesManager;
        private readonly ICategoriesRepository _categoriesRepository;
        private readonly IArticleTagsRepository _articlesTagsRepository;
        private readonly IArticleCategoriesRepository _articleCategoriesRepository;
        private readonly IChannelsRepository _channelsRepository;
        private readonly ISitesRepository _sitesRepository;
        private readonly ITagsRepository _tagsRepository;

        /// <summary>
        /// Creates and updates the article-info record that holds an article's body content apart
        /// from the Articles row.
        /// </summary>
        private readonly ArticleInfosManager _articleInfosManager;
        private readonly IArticleInfosRepository _articleInfosRepository;
        private readonly IUsersRepository _usersRepository;

        protected IIdentityUserRepository _identityUserRepository { get; set; }

        /// <summary>
        /// Writes, replaces and removes an article's category links; Insert, Update and Delete all
        /// go through it.
        /// </summary>
        private readonly IArticleCategoriesAdminAppService _articleCategoriesAdminAppService;
        /// <summary>
        /// Turns tag names into tag links for an article and returns TagId/TagName pairs, which
        /// become the TagList of the create and update responses.
        /// </summary>
        private readonly IArticleTagsAdminAppService _articleTagsAdminAppService;
        private readonly UnitOfWorkManager _unitOfWorkManager;

        public ArticlesAdminAppService(IArticlesRepository articlesRepository,
            ArticlesManager articlesManager,
            ICategoriesRepository categoriesRepository,
            IArticleTagsRepository articlesTagsRepository,
            IArticleCategoriesRepository articleCategoriesRepository,
            IChannelsRepository channelsRepository,
            ISitesRepository sitesRepository,
            ITagsRepository tagsRepository,
            ArticleInfosManager articleInfosManager,
            IUsersRepository usersRepository,
            IArticleCategoriesAdminAppService articleCategoriesAdminAppService,
            IArticleTagsAdminAppService articleTagsAdminAppService, 
            IArticleInfosRepository articleInfosRepository, 
            UnitOfWorkManager unitOfWorkManager)
        {
            _articlesRepository = articlesRepository;
            _articlesManager = articlesManager;
            _categoriesRepository = categoriesRepository;
            _articlesTagsRepository = articlesTagsRepository;
            _articleCategoriesRepository = articleCategoriesRepository;
            _channelsRepository = channelsRepository;
            _sitesRepository = sitesRepository;
            _tagsRepository = tagsRepository;
            _articleInfosManager = articleInfosManager;
            _usersRepository = usersRepository;
            _articleCategoriesAdminAppService = articleCategoriesAdminAppService;
            _articleTagsAdminAppService = articleTagsAdminAppService;
            _articleInfosRepository = articleInfosRepository;
            _unitOfWorkManager = unitOfWorkManager;
        }

        /// <summary>
        /// 根据ID获取模型
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<ArticlesDto> GetAsync(Guid id)
        {
            var response = new ArticlesDto();
            // FirstOrDefaultAsync plus the null check means a missing id raises
            // DataNotExistsErrorException carrying the name "id".
            var model = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
            if (model == null)
            {
                throw new DataNotExistsErrorException(nameof(id));
            }

            // The mapper copies the article's own fields. The code below then writes into
            // response.Channel, response.Site and response.User and adds to response.Categories
            // and response.Tags, so it depends on the mapped DTO having those members non-null.
            response = ObjectMapper.Map<Articles, ArticlesDto>(model);

            //频道
            var channel = await _channelsRepository.GetAsync(model.ChannelId).ConfigureAwait(false);

            // When the lookup gives nothing, the Channel fields keep whatever the mapping put
            // there. The Site and creator blocks below follow the same rule.
            if (channel != null)
            {
                response.Channel.Id = channel.Id;
                response.Channel.Title = channel.Title;
            }

            //站点
            var site = await _sitesRepository.GetAsync(model.SiteId).ConfigureAwait(false);
            if (site != null)
            {
                response.Site.Id = site.Id;
                response.Site.Name = site.Name;
            }

            //创建人
            if (model.CreatorId.HasValue)
            {
                // The creator is looked up only when CreatorId is set, and the first matching user
                // supplies the Id and Name.
                var user = (await _usersRepository.GetListAsync(x => x.Id == model.CreatorId).ConfigureAwait(false)).FirstOrDefault();
                if (user != null)
                {
                    response.User.Id = user.Id;
                    response.User.Name = user.Name;
                }
            }

            var articleCategoriesQueryable = await _articleCategoriesRepository.GetQueryableAsync().ConfigureAwait(false);
            var categoriesQueryable = await _categoriesRepository.GetQueryableAsync().ConfigureAwait(false);
            // 栏目列表
            var articleCategories = articleCategoriesQueryable.Where(x => x.ArticleId == model.Id).Select(x => x.CategoryId).ToList();
            var categorieList = categoriesQueryable.Where(x => articleCategories.Contains(x.Id)).ToList();
            if (categorieList.Any())
            {
                foreach (var category in categorieList)
                {
                    response.Categories.Add(new ArticlesDtoCategories
                    {
                        Id = category.Id,
                        Title = category.Title
                    });

                }
            }

            var articleTagsQueryable = await _articlesTagsRepository.GetQueryableAsync().ConfigureAwait(false);
            var tagsQueryable = await _tagsRepository.GetQueryableAsync().ConfigureAwait(false);
            // 标签列表
            var articleTagsList = articleTagsQueryable.Where(x => x.ArticleId == model.Id).Select(x => x.TagId).ToList();
            var tagsList = tagsQueryable.Where(x => articleTagsList.Contains(x.Id)).ToList();
            if (tagsList.Any())
            {
                foreach (var tag in tagsList)
                {
                    response.Tags.Add(new ArticlesDtoTags
                    {
                        Id = tag.Id,
                        Name = tag.Name
                    });
                }
            }

            // Body text lives in the article-info table rather than on the article. The first
            // record with this ArticleId is used, and without one Content keeps its mapped value.
            var info = (await _articleInfosRepository.GetListAsync(x => x.ArticleId == id).ConfigureAwait(false)).FirstOrDefault();
            if (info != null)
            {
                response.Content = info.Content;
            }



            return response;
        }

        /// <summary>
        /// 增加观看次数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task AddViewCountAsync(Guid id)
        {
            // The article is loaded before it is changed so that an unknown id fails with
            // DataNotExistsErrorException instead of touching anything.
            var model = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);
            if (model == null)
            {
                throw new DataNotExistsErrorException(nameof(id));
            }
            
            // The entity's own AddViewCount method changes the count, and UpdateAsync then writes
            // the changed entity back.
            model.AddViewCount();

            await _articlesRepository.UpdateAsync(model).ConfigureAwait(false);
        }

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual async Task<PagedResultDto<ArticlesPageDto>> GetPageAsync(ArticlesPageRequestDto input)
        {
            var response = new PagedResultDto<ArticlesPageDto>();
            // Only page size and skip count are set. PageBy reads them further down to apply Skip
            // and Take, and the sort order comes from the query itself, not from this filter.
            var filter = new PagedAndSortedResultRequestDto
            {
                MaxResultCount = input.PageSize,
                SkipCount = input.GetSkipCount()
            };
            var queryable = await _articlesRepository.GetQueryableAsync().ConfigureAwait(false);
            var articleTagsQueryable = await _articlesTagsRepository.GetQueryableAsync().ConfigureAwait(false);
            var articleCategoriesQueryable = await _articleCategoriesRepository.GetQueryableAsync().ConfigureAwait(false);
            var channelsQueryable = await _channelsRepository.GetQueryableAsync().ConfigureAwait(false);
            var sitesQueryable = await _sitesRepository.GetQueryableAsync().ConfigureAwait(false);

            // The query sorts by Sort descending and then by PublishDate descending, keeps only
            // the requested channel, and projects into ArticlesPageDto wrapped in an anonymous
            // object. Later filters therefore test the projected fields. Each WhereIf adds its
            // condition only when the input value is given, and Keyword does a substring match on
            // Title. For example, IsTop=true with no Keyword adds only the IsTop test.
            var queryableWithMembers = queryable
                .OrderByDescending(articles => articles.Sort)
                .ThenByDescending(articles => articles.PublishDate)
                .Where(articles => articles.ChannelId == input.ChannelId)
                .Select(articles => new
                {
                    Articles = new ArticlesPageDto
                    {
                        Id = articles.Id,
                        Title = articles.Title,
                        Thumb = articles.Thumb,
                        Code = articles.Code,
                        CreationTime = articles.CreationTime,
                        CreatorId = articles.CreatorId,
                        IsHot = articles.IsHot,
                        IsTop = articles.IsTop,
                        LastModificationTime = articles.LastModificationTime,
                        PublishDate = articles.PublishDate,
                        Sort = articles.Sort,
                        Status = articles.Status,
                        Synopsis = articles.Synopsis,
                        LastModifierId = articles.LastModifierId,
                        AuthorName = articles.AuthorName,
                        SourceName = articles.SourceName
                    }
                })
                .WhereIf(input.IsTop.HasValue, x => x.Articles.IsTop == input.IsTop)
                .WhereIf(input.IsHot.HasValue, x => x.Articles.IsHot == input.IsHot)
                .WhereIf(input.Status.HasValue, x => x.Articles.Status == input.Status)
                .WhereIf(!string.IsNullOrEmpty(input.Keyword), x => x.Articles.Title.Contains(input.Keyword));

            // Both null and Guid.Empty mean "no category filter". Otherwise the link rows for that
            // category are loaded into memory, and the query keeps only articles whose Id appears
            // among them.
            if (input.CategoryId != null && input.CategoryId != Guid.Empty)
            {
                var categoriesList = await _articleCategoriesRepository.GetListAsync(x => x.CategoryId == input.CategoryId)
                    .ConfigureAwait(false);
                var categoryArticleIds = categoriesList.Select(x => x.ArticleId).ToList();
                queryableWithMembers = queryableWithMembers.Where(x => categoryArticleIds.Contains(x.Articles.Id));
            }
            // The tag filter stacks on top of the category filter, so an article must match both.
            // For example, if the category links articles A and B and the tag links B and C, only
            // B stays.
            if (input.TagId != null && input.TagId != Guid.Empty)
            {
                var articlesTagsList = await _articlesTagsRepository.GetListAsync(x => x.TagId == input.TagId)
                    .ConfigureAwait(false);
                var tagArticleIds = articlesTagsList.Select(x => x.ArticleId).ToList();
                queryableWithMembers = queryableWithMembers.Where(x => tagArticleIds.Contains(x.Articles.Id));
            }

            // The count runs on the fully filtered query before paging, so TotalCount is the
            // number of matches across all pages, not the size of this page.
            var totalCount = queryableWithMembers.Count();

            // Paging is applied after filtering and sorting, and the anonymous wrapper is removed
            // so the list holds plain ArticlesPageDto items.
            var items = queryableWithMembers.PageBy(filter).Select(x => x.Articles).ToList();
            response = new PagedResultDto<ArticlesPageDto>(totalCount, items);

            return response;
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public virtual async Task<ArticlesCreateResponseDto> InsertAsync(ArticlesCreateDto input)
        {
            // Begin with requiresNew true starts a unit of work separate from any outer one. Its
            // changes count only once CompleteAsync is reached below. If any step throws first,
            // the unit of work is disposed without completing, and the article, content and link
            // rows written here are not committed.
            using (var uow = _unitOfWorkManager.Begin(new AbpUnitOfWorkOptions(), true))
            {
                var response = new ArticlesCreateResponseDto();
                // The manager builds the entity from the input fields, including the ChannelId.
                // SiteId is not passed in, and the tag step below reads it from the built entity.
                var article = await _articlesManager.CreateAsync(
                        input.ChannelId,
                        input.Title,
                        input.SubTitle,
                        input.AuthorName,
                        input.SourceName,
                        input.Url,
                        input.Thumb,
                        input.ShareICO,
                        input.SEOTitle,
                        input.SEOKeywords,
                        input.SEODescription,
                        input.Synopsis,
                        input.Code,
                        input.VirtualViewCount,
                        input.VirtualShareCount,
                        input.VirtualFavoriteCount,
                        input.Status,
                        input.IsTop,
                        input.IsHot,
                        input.PublishDate,
                        input.Sort)
                    .ConfigureAwait(false);

                // The article is saved at once with autoSave true, so its row exists before the
                // article-info and link records that point at article.Id are inserted.
                article = await _articlesRepository.InsertAsync(article, true).ConfigureAwait(false);

                // Content goes into its own article-info record keyed by the new article's Id, and
                // it is also saved immediately.
                var articleInfo = await _articleInfosManager.CreateAsync(article.Id, input.Content).ConfigureAwait(false);
                articleInfo = await _articleInfosRepository.InsertAsync(articleInfo, true).ConfigureAwait(false);

                //添加文章栏目关系
                await _articleCategoriesAdminAppService.InsertAsync(new ArticleCategoriesCreateDto
                {
                    ArticleId = article.Id, CategoryIds = input.CategoryList
                }).ConfigureAwait(false);

                //添加文章标签
                var articleTagsResult = await _articleTagsAdminAppService.InsertAsync(new ArticleTagsCreateDto
                {
                    ChannelId = input.ChannelId,
                    ArticleId = article.Id,
                    SiteId = article.SiteId,
                    TagNames = input.TagList
                }).ConfigureAwait(false);

                // CategoryList in the response echoes the input and is not read back. TagList is
                // built from the TagId/TagName results returned by the tag service.
                response = ObjectMapper.Map<Articles, ArticlesCreateResponseDto>(article);
                response.Content = articleInfo.Content;
                response.CategoryList = input.CategoryList;
                response.TagList = articleTagsResult.Select(x => new ArticlesCreateResponseDtoTag
                {
                    Id = x.TagId,
                    Name = x.TagName
                }).ToList();
                // The unit of work is completed only after the response is fully built, so all
                // writes in this method commit together.
                await uow.CompleteAsync().ConfigureAwait(false);
                return response;
            }
        }

        /// <summary>
        /// 修改记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [UnitOfWork]
        public virtual async Task<ArticlesUpdateResponseDto> UpdateAsync(Guid id, ArticlesUpdateDto input)
        {
            // Because of the UnitOfWork attribute, the article, content, category and tag changes
            // made below form one unit of work.
            var response = new ArticlesUpdateResponseDto();
            // The manager finds the article by id and applies the edited fields. ChannelId is not
            // among them, so the tag update below passes the article's current channel.
            var article = await _articlesManager.UpdateAsync(
                    id,
                    input.Title,
                    input.SubTitle,
                    input.AuthorName,
                    input.SourceName,
                    input.Url, input.Thumb,
                    input.ShareICO,
                    input.SEOTitle,
                    input.SEOKeywords,
                    input.SEODescription,
                    input.Synopsis,
                    input.Code,
                    input.VirtualViewCount,
                    input.VirtualShareCount,
                    input.VirtualFavoriteCount,
                    input.Status,
                    input.IsTop,
                    input.IsHot,
                    input.PublishDate,
                    input.Sort)
                .ConfigureAwait(false);

            // autoSave is false, so the change is written when the surrounding unit of work saves
            // or completes, together with the content and link updates.
            article = await _articlesRepository.UpdateAsync(article, false).ConfigureAwait(false);

            //修改内容
            var articleInfo = await _articleInfosManager.UpdateAsync(article.Id, input.Content).ConfigureAwait(false);

            //移除文章栏目关系重新添加
            await _articleCategoriesAdminAppService.Update(new ArticleCategoriesCreateDto
            {
                ArticleId = article.Id,
                CategoryIds = input.CategoryList
            }).ConfigureAwait(false);

            //移除文章标签关系,重新添加
            var articleTagsResult = await _articleTagsAdminAppService.Update(new ArticleTagsCreateDto
            {
                ChannelId = article.ChannelId,
                ArticleId = article.Id,
                SiteId = article.SiteId,
                TagNames = input.TagList
            }).ConfigureAwait(false);

            // Content comes from the updated article-info record. CategoryList echoes the input,
            // and TagList comes from the tag service's results.
            response = ObjectMapper.Map<Articles, ArticlesUpdateResponseDto>(article);
            response.Content = articleInfo.Content;
            response.CategoryList = input.CategoryList;
            response.TagList = articleTagsResult.Select(x => new ArticlesUpdateResponseDtoTag
            {
                Id = x.TagId,
                Name = x.TagName
            }).ToList();
            return response;
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public virtual async Task UpdateStatusAsync(Guid id, ArticleStatus status)
        {
            // The repository's GetAsync is used here, so an unknown id gives the repository's
            // not-found error instead of DataNotExistsErrorException. The manager changes the
            // status, and the entity is saved without autoSave.
            var article = await _articlesRepository.GetAsync(id).ConfigureAwait(false);
            article = await _articlesManager.UpdateStatusAsync(article, status).ConfigureAwait(false);
            article = await _articlesRepository.UpdateAsync(article, false).ConfigureAwait(false);
        }

        /// <summary>
        /// 设置置顶
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isTop"></param>
        /// <returns></returns>
        public virtual async Task UpdateTopAsync(Guid id, bool isTop)
        {
            // This follows the same load, change through the manager and save pattern as
            // UpdateStatusAsync, but for the top flag.
            var article = await _articlesRepository.GetAsync(id).ConfigureAwait(false);
            article = await _articlesManager.UpdateTopAsync(article, isTop).ConfigureAwait(false);
            article = await _articlesRepository.UpdateAsync(article, false).ConfigureAwait(false);
        }

        /// <summary>
        /// 设置热点
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isHot"></param>
        /// <returns></returns>
        public virtual async Task UpdateHotAsync(Guid id, bool isHot)
        {
            // This follows the same load, change through the manager and save pattern as
            // UpdateStatusAsync, but for the hot flag.
            var article = await _articlesRepository.GetAsync(id).ConfigureAwait(false);
            article = await _articlesManager.UpdateHotAsync(article, isHot).ConfigureAwait(false);
            article = await _articlesRepository.UpdateAsync(article, false).ConfigureAwait(false);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task DeleteAsync(Guid id)
        {
            // The article is loaded before anything is deleted, both to reject an unknown id and
            // to keep its ChannelId. The tag-link removal at the end needs that ChannelId after
            // the article row has already been deleted.
            var article = await _articlesRepository.FirstOrDefaultAsync(x => x.Id == id).ConfigureAwait(false);

            if (article == null)
            {
                throw new DataNotExistsErrorException(nameof(id));
            }

            //删除
            await _articlesRepository.DeleteAsync(id, false).ConfigureAwait(false);

            //删除内容
            await _articleInfosRepository.DeleteAsync(x => x.ArticleId == id).ConfigureAwait(false);

            //移除文章栏目关系
            await _articleCategoriesAdminAppService.DeleteAsync(id).ConfigureAwait(false);

            //移除文章标签关系
            await _articleTagsAdminAppService.DeleteAsync(new ArticleTagsDeleteRequestDto
            {
                ArticleId = id,
                ChannelId = article.ChannelId
            }).ConfigureAwait(false);
        }


    }
}
